/*
 * Uses xUnit to check that the factory finds templates by exact name and that each template
 * renders the expected text, through Host, from the sample knowledge base and instances. Most
 * tests render the definition instance and then change one attribute of the editor element or one
 * knowledge base setting. They then assert which text appears or disappears. Host.Render turns
 * line breaks into \n, so the expected strings spell out \n and tabs exactly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Artech.TemplateEngine;
using Xunit;

namespace OAVTemplates.Tests
{
	public class FactoryTests
	{
		[Fact]
		public void LooksTemplatesUpByTheirExactName()
		{
			Assert.IsType<ValuesEditorWebPanelEvents>(TemplatesClassesFactory.GetTemplateInstance("ValuesEditorWebPanelEvents"));
			Assert.IsType<ReferenceBlock>(TemplatesClassesFactory.GetTemplateInstance("ReferenceBlock"));
			Assert.IsType<RecentLinkBlock>(TemplatesClassesFactory.GetTemplateInstance("RecentLinkBlock"));
			Assert.IsType<DefinitionFindTrnKeysBlock>(TemplatesClassesFactory.GetTemplateInstance("DefinitionFindTrnKeysBlock"));
			// A lowercase first letter gives null, so lookup is case-sensitive. An unknown name
			// also gives null instead of throwing.
			Assert.Null(TemplatesClassesFactory.GetTemplateInstance("referenceBlock"));
			Assert.Null(TemplatesClassesFactory.GetTemplateInstance("WorkWith"));
		}

		[Fact]
		public void ExampleRendersANamedTemplateAndRefusesAnUnknownName()
		{
			string sample = Path.Combine(AppContext.BaseDirectory, "sample");
			// The fourth argument is the element XPath, the same Editor path Host passes, and no
			// object type is given.
			string[] files = { Path.Combine(sample, "kb.xml"), Path.Combine(sample, "definition-instance.xml"), Host.Editor };
			TextWriter output = Console.Out;
			StringWriter writer = new StringWriter();
			// Console.Out is swapped so the printed text can be read back. The finally block
			// restores it even when an assertion fails.
			Console.SetOut(writer);
			try
			{
				Assert.Equal(0, Example.Program.Main(new[] { "ReferenceBlock" }.Concat(files).ToArray()));
				// WorkWith names no template, so Main returns 1 before it reads the files.
				Assert.Equal(1, Example.Program.Main(new[] { "WorkWith" }.Concat(files).ToArray()));
			}
			finally
			{
				Console.SetOut(output);
			}
			// Only the first run printed anything, because the second stopped at the template
			// lookup.
			Assert.Contains("Instance....: EmployeeAttributes", writer.ToString());
		}
	}

	public class ValuesEditorWebPanelEventsTests
	{
		private static string Render(System.Xml.XmlDocument instance, System.Xml.XmlDocument kb = null)
		{
			return Host.Render("ValuesEditorWebPanelEvents", instance, kb);
		}

		[Fact]
		public void GeneratesTheEventsPartWithItsBlocksInPlace()
		{
			string output = Render(Host.Definition());
			// The instance reference header comes right after Event Start.
			Assert.StartsWith("<Part type=\"Events\">\n<Source><![CDATA[Event Start\n\t/*\n\t\tInstance....: EmployeeAttributes\n", output);
			Assert.EndsWith("EndSub\n\n]]>\n\t</Source>\n</Part>\n", output);
			// The key-copy loop is found once and must fall between the window-type call and the
			// scrollable form comment, which fixes its place in the start code.
			int keys = output.IndexOf("\tFor Each\n\t\tWhere CompanyId = &CompanyId\n\t\tWhere EmployeeId = &EmployeeId\n\t\t&EmployeeTypeId = EmployeeTypeId\n\tEndFor\n");
			Assert.True(output.IndexOf("PPEXE_WinTyp01.Call(&Pgmname ,&WindowSelf ,&WindowPopup )") < keys && keys < output.IndexOf("// Scrollable Form support."));
			Assert.Contains("call(PPEXE_DeDIV03 ,\"EmployeeEditor_\"", output);
			Assert.Contains("For Each Order EmployeeTypeId EmpTypeDefClass EmpTypeDefParentId EmpTypeDefCategory\n\t\t\tWhere EmployeeTypeId = &EmployeeTypeId\n", output);
			Assert.Contains("\t\t\t\t&CompanyId = EmpTypeDefCompanyId\n", output);
			Assert.Contains("PEmpConfirm.Call(&CompanyId, &EmployeeId)", output);
			Assert.Contains("call(PEmpAddMemo ,&CompanyId, &EmployeeId ,&EmpTypeDefId ,OAVAttributeId ,&OAVAttributeValueMemo ,&EmployeeTypeId)", output);
			Assert.Contains("call(&DynamicCallReferenceName ,&OAVAttributeId ,&OAVEditorValue.OAVAttributeValueCode ,&OAVValidationResult)", output);
		}

		[Fact]
		public void SystemObjectModeFiltersByTheObjectNameWithoutPrefixes()
		{
			// Both flags are set to true, yet DktOAVParameters ignores them without a definition.
			// The absence of collections and of the combo click event confirms this.
			string output = Render(Host.Sample("system-instance.xml").Set(Host.Editor, "allowDependencies", "true").Set(Host.Editor, "hasDefinitionId", "true"));
			Assert.Contains("For Each Order SystemObjectName SystemObjectOAVAttributeCategory\n\t\t\tWhere SystemObjectName = \"Product\"\n", output);
			Assert.Contains("&OAVAttributeId                        = OAVAttributeId\n", output);
			Assert.Contains("call(PPrdAddBlob ,&ProductId ,OAVAttributeId ,&OAVAttributeValueBlob )", output);
			Assert.DoesNotContain("Collection", output);
			Assert.DoesNotContain("Event &OAVCtlCmbValueCode.Click", output);
		}

		[Fact]
		public void DependenciesWalkAStackAndReloadOnComboClick()
		{
			string output = Render(Host.Definition());
			Assert.Contains("&HasChilds = PEmpTypeChildsExist.Udp(&EmployeeTypeId ,EmpTypeDefId ,&OAVAttributeValueCode)", output);
			Assert.Contains("\t\tIf &FindChild and &HasChilds\n\t\t\t&EmpTypeDefParentIdCollection.Add(&EmpTypeDefParentId)\n", output);
			Assert.Contains("&EmpTypeDefOrder = &EmpTypeDefOrderCollection.Item(&EmpTypeDefOrderCollection.Count)", output);
			Assert.Contains("Event &OAVCtlCmbValueCode.Click\n", output);

			// Turning dependencies off must remove every trace of the parent stack: collections,
			// ParentId references and the combo click handler.
			output = Render(Host.Definition().Set(Host.Editor, "allowDependencies", "false"));
			Assert.DoesNotContain("Collection", output);
			Assert.DoesNotContain("ParentId", output);
			Assert.DoesNotContain("Event &OAVCtlCmbValueCode.Click", output);
		}

		[Fact]
		public void ClassesFilterTheDefinitionRows()
		{
			Assert.Contains("Where EmpTypeDefClass = &EmpTypeDefClass", Render(Host.Definition()));
			System.Xml.XmlDocument instance = Host.Definition();
			// Without the classes element InstanceHelper.HasClasses is false, and no text
			// containing Class may appear at all.
			instance.DocumentElement.RemoveChild(instance.SelectSingleNode("/instance/classes"));
			Assert.DoesNotContain("Class", Render(instance));
		}

		[Fact]
		public void StoredValuesAreFoundByDefinitionIdElseByAttributeId()
		{
			// With a definition id, both stored-value tables are filtered by it.
			string output = Render(Host.Definition());
			Assert.Contains("\t\t\t\t\tWhere EmpWRIId = &EmpTypeDefId\n", output);
			Assert.Contains("\t\t\t\t\tWhere EmpWORIId = &EmpTypeDefId\n", output);
			Assert.Contains("If &OAVEditorValue.Id = &EmpTypeDefId", output);

			// Without a definition id, attributeReferenceAsSubtype switches the filters to the
			// tables' own attribute-id subtypes. "True" counts because Flag ignores letter case.
			output = Render(Host.Definition().Set(Host.Editor, "hasDefinitionId", "false").Set("/instance", "attributeReferenceAsSubtype", "True"));
			Assert.Contains("\t\t\t\t\tWhere EmpWRIOAVAttributeId = &OAVAttributeId\n", output);
			Assert.Contains("\t\t\t\t\tWhere EmpWORIOAVAttributeId = &OAVAttributeId\n", output);
			Assert.Contains("Defined By EmpWRIOAVAttributeValueCode", output);
			Assert.Contains("\t\t\tFor Each\n\t\t\t\tWhere OAVAttributeId = &OAVAttributeId\n\t\t\t\tWhere OAVAttributeValueCode = &OAVCtlChkValueSelectedCode\n\t\t\t\t&CheckValue = OAVAttributeValueDefault\n", output);
			Assert.DoesNotContain("EmpWRIId", output);

			// Without both, the plain OAVAttributeId filter is used.
			output = Render(Host.Definition().Set(Host.Editor, "hasDefinitionId", "false"));
			Assert.Contains("\t\t\t\t\tWhere OAVAttributeId = &OAVAttributeId\n", output);
			Assert.DoesNotContain("EmpWRIOAVAttributeId", output);
		}

		[Fact]
		public void EditorTypeDecidesHowEnterEndsAndWhetherCancelIsThere()
		{
			string output = Render(Host.Definition());
			Assert.Contains("\t\tHPEXE_Return(&WindowSelf)\n", output);
			// The text has the shape ActionButton.ButtonEvent builds: event, name and caption on
			// the first line, then the code indented, then EndEvent.
			Assert.Contains("Event 'Cancel'  // cancel: Cancel\n\tReturn\nEndEvent  // Cancel\n", output);

			// A component shows the saved message taken from the changed EditorSavedMessage
			// literal, instead of returning, and has no Cancel event. A popup still returns but
			// also drops Cancel.
			output = Render(Host.Definition().Set(Host.Editor, "type", "Component"), Host.KbWithSettings("Literals", "EditorSavedMessage", "Saved!"));
			Assert.Contains("\t\tMsg(\"Saved!\")\n", output);
			Assert.DoesNotContain("HPEXE_Return", output);
			Assert.DoesNotContain("Event 'Cancel'", output);

			output = Render(Host.Definition().Set(Host.Editor, "type", "Popup"));
			Assert.Contains("HPEXE_Return(&WindowSelf)", output);
			Assert.DoesNotContain("Event 'Cancel'", output);
		}

		[Fact]
		public void DisplayModeHidesEnterAndItsBorderOnlyWithPXToolsStyle()
		{
			string output = Render(Host.Definition());
			// With the default settings, display mode hides the button and both border images. The
			// tabs after TrnMode.Display belong to the expected text.
			Assert.Contains("If &Mode = TrnMode.Display\t\t\n\t\tbtnEnter.Visible      = 0\n\t\timgEnterLeft.Visible  = 0\n\t\timgEnterRight.Visible = 0\n\tEndIf", output);

			// Any other border style hides only the button.
			output = Render(Host.Definition(), Host.KbWithSettings("Form", "BorderProgrammingStyle", "Plain"));
			Assert.Contains("btnEnter.Visible      = 0\n\tEndIf", output);
			Assert.DoesNotContain("imgEnterLeft", output);

			Assert.DoesNotContain("TrnMode.Display", Render(Host.Definition().Set(Host.Editor, "allowModes", "false")));
		}

		[Fact]
		public void CharacterEditBoxesTakeTheSettingsLengthsWithTheLastAsOtherwise()
		{
			// With Character lengths "15;60", each of the two Case blocks, upper then lower, gets
			// a Case for 15 and sends 60 to Otherwise. The last length never becomes a Case bound.
			string output = Render(Host.Definition(), Host.KbWithSettings("EditBoxLengths", "Character", "15;60"));
			Assert.Equal(new[] { "Case &OAVAttributeDataLength <= 15", "Otherwise \n\t\t\t\t\t\t\t\t\t\t   &OAVCtlEdtChrUpp60.Visible",
				"Case &OAVAttributeDataLength <= 15", "Otherwise \n\t\t\t\t\t\t\t\t\t\t   &OAVCtlEdtChrLow60.Visible" },
				Regex.Matches(output, @"Case &OAVAttributeDataLength <= \d+|Otherwise \n\t+   &OAVCtlEdtChr\w+\.Visible").Select(m => m.Value));
			// Every box starts hidden, lower before upper for each length.
			Assert.Contains("\t&OAVCtlEdtChrLow15.Visible = 0\n\t&OAVCtlEdtChrUpp15.Visible = 0\n\t&OAVCtlEdtChrLow60.Visible = 0\n", output);
			Assert.Contains("\t\t\t   Case OAVAttributeDataLength <= 15\n\t\t\t        &OAVAttributeValueCode = &OAVCtlEdtChrUpp15\n\t\t\tOtherwise \n\t\t\t        &OAVAttributeValueCode = &OAVCtlEdtChrUpp60\n", output);
		}

		[Fact]
		public void NumericEditBoxesAreLoadedAndReadInTheSameDecimalLengthOrder()
		{
			string output = Render(Host.Definition());
			// FromString loads the boxes and ToString reads them back, so comparing the two lists
			// checks that both loops run in the same order.
			string[] shown = Regex.Matches(output, @"&OAVCtlEdtNum(\w+)\.FromString").Select(m => m.Groups[1].Value).ToArray();
			string[] read = Regex.Matches(output, @"&OAVCtlEdtNum(\w+)\.ToString").Select(m => m.Groups[1].Value).ToArray();
			// Sorting by decimals and then length gives this order: 4_0 before 10_0 on length,
			// since both have 0 decimals, then 10_2 and 18_4.
			Assert.Equal(new[] { "4_0", "10_0", "10_2", "18_4" }, shown);
			Assert.Equal(shown, read);
			Assert.Contains("Case &OAVAttributeDataLength   <= 10 .AND.\n\t\t\t\t\t\t\t\t\t\t&OAVAttributeDataDecimals <= 2\n", output);
			Assert.Contains("Otherwise\n\t\t\t\t\t\t\t\t\t\t&OAVCtlEdtNum18_4.Visible = 1", output);
			Assert.Contains("\t\tOtherwise\n\t\t        &OAVAttributeValueCode = &OAVCtlEdtNum18_4.ToString()", output);
			// The largest box, 18_4, becomes Otherwise, so no Case bound of 18 is written.
			Assert.DoesNotContain("<= 18", output);
		}
	}

	public class ReferenceBlockTests
	{
		[Fact]
		public void WritesTheInstanceReferenceHeader()
		{
			string output = Host.Render("ReferenceBlock", Host.Definition());
			// The generated-on line varies, so it matches any text, and two more lines of any
			// content come before the closing.
			Assert.Matches(@"^\t/\*\n\t\tInstance\.\.\.\.: EmployeeAttributes\n\t\tGenerated on: .+\n\t\tPattern\.\.\.\.\.: PX Work With\n(.*\n){2}\t\*/\n$", output);
		}

		[Fact]
		public void GenerateInstanceReferenceSettingTurnsItOnInAnyCase()
		{
			// The setting's value ignores letter case: False writes nothing and TRUE writes the
			// header.
			Assert.Equal("", Host.Render("ReferenceBlock", Host.Definition(), Host.KbWithSettings("Templates", "GenerateInstanceReference", "False")));
			Assert.Contains("Instance....: EmployeeAttributes", Host.Render("ReferenceBlock", Host.Definition(), Host.KbWithSettings("Templates", "GenerateInstanceReference", "TRUE")));

			Template block = TemplatesClassesFactory.GetTemplateInstance("ReferenceBlock");
			StringWriter writer = new StringWriter();
			bool newLinePending = false;
			block.Render(writer, ref newLinePending);
			// Rendered without any property set, the header still appears, with an empty instance
			// name.
			Assert.Contains("\t\tInstance....: \n", writer.ToString().Replace("\r\n", "\n"));
		}
	}

	public class RecentLinkBlockTests
	{
		/// <summary>
		/// Each case changes one editor attribute and passes the object type through to Render.
		/// </summary>
		private static string Render(string objectType, string attribute = "backLink", string value = "Enabled")
		{
			return Host.Render("RecentLinkBlock", Host.Definition().Set(Host.Editor, attribute, value), null, objectType);
		}

		/// <summary>
		/// Popups, web panels and Pda objects get this reset, guarded by a check that the window
		/// variable is set.
		/// </summary>
		private const string PopupReset = "\t// Reset BackLink.\n\tIf .NOT. null(&WindowSelf)\n\t\tcall(PPEXE_AcHis04 ,&PgmName ,&WindowSelf)\n\tEndIf\n";

		[Fact]
		public void WritesTheBackLinkHistoryScript()
		{
			// A transaction with back links enabled passes 'S' to both calls and gets no reset.
			Assert.Equal("\t\n\t// Enable or Disable BackLink History include to MasterPage.\n\tcall(PPEXE_AcHis06 ,!'S' )\n\t// Enable or Disable BackLink View to MasterPage.\n\tcall(PPEXE_AcHis05 ,!'S' )\n", Render("Transaction"));
		}

		[Fact]
		public void WebPanelsPdaAndPopupsTurnHistoryOffAndResetItForTheirWindow()
		{
			// A web panel writes 'N' for history although backLink is Enabled, keeps the view at
			// 'S' and ends with the guarded reset.
			Assert.EndsWith("call(PPEXE_AcHis06 ,!'N' )\n\t// Enable or Disable BackLink View to MasterPage.\n\tcall(PPEXE_AcHis05 ,!'S' )\n" + PopupReset, Render("WebPanel"));
			Assert.EndsWith(PopupReset, Render("Pda"));
			Assert.EndsWith(PopupReset, Render("Transaction", "type", "Popup"));
		}

		[Fact]
		public void FlagsSetHistoryViewAndReset()
		{
			Assert.Contains("call(PPEXE_AcHis06 ,!'N' )", Render("Transaction", "backLink", "Disabled"));
			Assert.Contains("call(PPEXE_AcHis05 ,!'N' )", Render("Transaction", "backLinkView", "no"));
			// backLinkReset adds a reset without the guard, and "TRUE" counts as true.
			Assert.EndsWith("call(PPEXE_AcHis05 ,!'S' )\n\t// Reset BackLink.\n\tcall(PPEXE_AcHis04 ,&PgmName ,&WindowSelf)\n", Render("Transaction", "backLinkReset", "TRUE"));
		}
	}

	public class DefinitionFindTrnKeysBlockTests
	{
		private static string Render(System.Xml.XmlDocument instance, System.Xml.XmlDocument kb = null)
		{
			return Host.Render("DefinitionFindTrnKeysBlock", instance, kb);
		}

		/// <summary>
		/// Adds one key attribute to the named transaction in the sample knowledge base, which
		/// moves definition keys into or out of the values key.
		/// </summary>
		private static System.Xml.XmlDocument Kb(string transaction, string key)
		{
			return Host.Sample("kb.xml").Add("/knowledgeBase/transaction[@name='" + transaction + "']", "<key attribute=\"" + key + "\" />");
		}

		[Fact]
		public void CopiesTheDefinitionKeysFromTheValuesRow()
		{
			// Each values key becomes a Where against its variable, and each definition key the
			// values key lacks is copied into its variable.
			Assert.Equal("\tFor Each\n\t\tWhere CompanyId = &CompanyId\n\t\tWhere EmployeeId = &EmployeeId\n\t\t&EmployeeTypeId = EmployeeTypeId\n\tEndFor\n", Render(Host.Definition()));
		}

		[Fact]
		public void WritesNothingWithoutADefinitionOrWhenTheValuesKeyHoldsTheKeys()
		{
			Assert.Equal("", Render(Host.Sample("system-instance.xml")));
			// A system instance has no definition. Adding EmployeeTypeId to Employee's key leaves
			// no definition key to copy, and the block then writes nothing at all.
			Assert.Equal("", Render(Host.Definition(), Kb("Employee", "EmployeeTypeId")));
		}

		[Fact]
		public void SkipsKeysThatTheValuesKeyHolds()
		{
			// CompanyId, added to EmployeeType's key, is already held by the values key, so only
			// EmployeeTypeId is copied.
			string output = Render(Host.Definition(), Kb("EmployeeType", "CompanyId"));
			Assert.Contains("\t\t&EmployeeTypeId = EmployeeTypeId\n\tEndFor", output);
			Assert.DoesNotContain("&CompanyId =", output);
		}

		[Fact]
		public void MapsKeysThroughTheSubtypeGroup()
		{
			System.Xml.XmlDocument instance = Host.Definition().Set(Host.Editor, "subtypeGroup", "EmployeeTypeOfEmployee");
			// Through the group, the definition key is read from its subtype column in the values
			// row.
			Assert.Contains("\t\tWhere EmployeeId = &EmployeeId\n\t\t&EmployeeTypeId = EmployeeEmployeeTypeId\n\tEndFor\n", Render(instance));

			// Once the values key holds the subtype and the group maps CompanyId to itself, every
			// definition key is contained as a subtype. The block shrinks to one assignment from
			// the subtype variable, with no For Each.
			System.Xml.XmlDocument kb = Kb("Employee", "EmployeeEmployeeTypeId").Add("/knowledgeBase/transaction[@name='EmployeeType']", "<key attribute=\"CompanyId\" />")
				.Add("/knowledgeBase/subtypeGroup", "<member supertype=\"CompanyId\" subtype=\"CompanyId\" />");
			Assert.Equal("\t&EmployeeTypeId = &EmployeeEmployeeTypeId\n", Render(instance, kb));
		}

		[Fact]
		public void AnIncompatibleSubtypeGroupStopsGeneration()
		{
			// Managers maps no definition key, and rendering throws ApplicationException naming
			// the group.
			System.Xml.XmlDocument kb = Host.Sample("kb.xml").Add("/knowledgeBase", "<subtypeGroup name=\"Managers\"><member supertype=\"EmployeeId\" subtype=\"ManagerId\" /></subtypeGroup>");
			ApplicationException error = Assert.Throws<ApplicationException>(() => Render(Host.Definition().Set(Host.Editor, "subtypeGroup", "Managers"), kb));
			Assert.Contains("\"Managers\"", error.Message);
		}
	}
}
