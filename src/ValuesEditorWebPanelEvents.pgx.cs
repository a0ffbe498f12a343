/*
 * Renders the events source of a GeneXus web panel that edits attribute values for one record,
 * wrapped in a Part element whose Source is a CDATA block. The Object, Part, Instance and Element
 * inputs live in a property table keyed by name. RenderCode loads the pattern instance and
 * settings, then loads the global configuration before any name lookup. It derives attribute and
 * variable names from the definition and values transactions, then writes the Start, grid Load,
 * Enter and edit events followed by the subroutines they call. The generated code keeps edits as
 * XML under the key EditorValues, re-reads them while the page is modified, and writes them
 * through the values procedures only on Enter.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;


using PuntoExe.Patterns.PXTools.Helper;
using PuntoExe.Patterns.PXOAV;
using PuntoExe.Patterns.PXOAV.Helpers;


namespace Artech.TemplateEngine
{
	/// <summary>
	/// Static fields are never part of serialized state, so the four my* settings below are shared
	/// and are not carried by a serialized copy; instance fields such as the property table and the
	/// three sub-block templates are.
	/// </summary>
	[Serializable]
	public class ValuesEditorWebPanelEvents : Template , ITemplateInterface, ITemplateInfoInterface, IMainTemplateInterface
	{
		public virtual bool IsMainTemplate
		{
			get { return true; }
		}

		public ValuesEditorWebPanelEvents()
		{
		}

		/// <summary>
		/// The four descriptive properties read and write static fields, so setting one through any
		/// instance changes the value seen by every instance of this template in the process.
		/// </summary>
		public virtual string DirectoryName
		{
			get { return(myDirectoryName); }
			set { myDirectoryName = value; }
		}

		public virtual string LanguageString
		{
			get { return(myLanguageString); }
			set { myLanguageString = value; }
		}

		public virtual string Description
		{
			get { return(myDescription); }
			set { myDescription = value; }
		}

		public virtual string TargetLanguage
		{
			get { return (myTargetLanguage); }
			set { myTargetLanguage = value; }
		}

		[NonSerialized()]
		private static string myDirectoryName = @"P:\Patterns\SyriVia\5.0\for MelmeLia\DktCompiler\PXOAV\";
		public static string myLanguageString = "C#";
		public static string myDescription = "Selection Web Form";
		public static string myTargetLanguage = "GX";

		/// <summary>
		/// Sub-templates created by the Compile methods just before RenderCode renders them; each
		/// call builds a new block and replaces the one held before.
		/// </summary>
		protected Template m_RecentLinkBlock;
		protected Template m_ReferenceBlock;
		protected Template m_DefinitionFindTrnKeysBlock;

		/// <summary>
		/// Each instance starts with its own table from CreatePropertiesTable, holding the four
		/// entries that the Object, Part, Instance and Element properties read and cast.
		/// </summary>
		protected Artech.Helper.PropertyTable m_Properties = CreatePropertiesTable();

		public virtual Artech.Helper.PropertyTable PropertiesObject
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		[System.ComponentModel.Description("")]
		public virtual Artech.Architecture.Common.Objects.KBObject Object
		{
			get { return (Artech.Architecture.Common.Objects.KBObject) m_Properties["Object"]; }
			set { m_Properties["Object"] = value; }
		}
		[System.ComponentModel.Description("")]
		public virtual Artech.Architecture.Common.Objects.KBObjectPart Part
		{
			get { return (Artech.Architecture.Common.Objects.KBObjectPart) m_Properties["Part"]; }
			set { m_Properties["Part"] = value; }
		}
		[System.ComponentModel.Description("")]
		public virtual Artech.Packages.Patterns.Objects.PatternInstance Instance
		{
			get { return (Artech.Packages.Patterns.Objects.PatternInstance) m_Properties["Instance"]; }
			set { m_Properties["Instance"] = value; }
		}
		[System.ComponentModel.Description("")]
		public virtual Artech.Packages.Patterns.Objects.PatternInstanceElement Element
		{
			get { return (Artech.Packages.Patterns.Objects.PatternInstanceElement) m_Properties["Element"]; }
			set { m_Properties["Element"] = value; }
		}

		/// <summary>
		/// Replaces the table with a fresh one from CreatePropertiesTable, so values set earlier
		/// through Object, Part, Instance or Element are no longer reachable through those
		/// properties.
		/// </summary>
		public virtual void CreateEmptyPropertiesTable()
		{
			m_Properties = CreatePropertiesTable();
		}

		/// <summary>
		/// Compiles the RecentLinkBlock.
		/// </summary>
		private void CompileRecentLinkBlock()
		{
			m_RecentLinkBlock = new RecentLinkBlock();
		}

		/// <summary>
		/// Compiles the ReferenceBlock.
		/// </summary>
		private void CompileReferenceBlock()
		{
			m_ReferenceBlock = new ReferenceBlock();
		}

		/// <summary>
		/// Compiles the DefinitionFindTrnKeysBlock.
		/// </summary>
		private void CompileDefinitionFindTrnKeysBlock()
		{
			m_DefinitionFindTrnKeysBlock = new DefinitionFindTrnKeysBlock();
		}

		/// <summary>
		/// Writes the whole Part to writer: the opening tag with the Events part type, the
		/// generated source inside CDATA, then the closing tags. Instance and Element must be set
		/// first, because Instance is dereferenced at once and Element.InternalPath selects the
		/// pattern node. The two sub-blocks render into Response rather than writer.
		/// </summary>
		public virtual void RenderCode(TextWriter writer)
		{
			#region Application transaction code starts here

			Write(writer, "<Part type=\"");
			Write(writer, Artech.Genexus.Common.PartType.Events);
			Write(writer, "\">\r\n<Source><![CDATA[");

				// Instance is dereferenced here and again for its Model and PatternPart, so
				// rendering fails unless it was set beforehand.
				PXOAVInstance myInstance = PXOAVInstance.Load(Instance);
				PXOAVSettings Config = PXOAVSettings.Get(Instance.Model);

				// Both configuration loads come before the first GlobalOAVConfig.Config lookup
				// below; moving any name derivation above them would put it ahead of these loads.
				GlobalOAVConfig.FromXml(Config);
				GlobalConfigGeneral.FromXml(Config.ToXmlDocument());

				XmlDocument xml = Instance.PatternPart.ToXmlDocument();

				// Element.InternalPath is evaluated as an XPath expression against the pattern
				// part XML. SelectSingleNode returns the first match, or null when nothing
				// matches, and that node goes to DktOAVParameters together with the loaded
				// instance.
				XmlNode node = xml.SelectSingleNode(this.Element.InternalPath);
				DktOAVParameters p = new DktOAVParameters(myInstance, node);

				ObjectVariables objVars = Variables.StandardVariables();

				// Definition is optional and steers every derivation below: with it, names come
				// from the definition transaction and its prefix, and without it, fixed system
				// attributes are used. Values has no such check, so the instance must carry a
				// values transaction.
				Artech.Genexus.Common.Objects.Transaction Definition = myInstance.Definition != null ? myInstance.Definition.ParentTransaction : null;
				Artech.Genexus.Common.Objects.Transaction Values = myInstance.Values.ParentTransaction;

				string EditorName = ObjectNames.EditorName(myInstance.Values.Editor);
				string EditorImageName = EditorName + "_";
				string EditorDescription = GlobalOAVConfig.Config.Literal("EditorDescription", Values.Description);

				// Editor.Type is compared with ==, an exact case-sensitive match. Only Component
				// makes Enter show a saved message instead of returning, and only WebPanel adds
				// the Cancel button event.
				bool Component = myInstance.Values.Editor.Type == "Component";
				bool IsInTab = myInstance.Values.Editor.IsInTab;
				bool IsNotComponent = ! Component;
				// HasClasses adds the class attribute to the order and a Where on the class
				// variable in both the load loop and the loop in 'Keep & Check Values'.
				bool HasClasses = InstanceHelper.HasClasses(myInstance.Classes);
				// AllowModes alone decides whether any Display-mode handling is emitted; every If
				// &Mode block written below sits inside a test of this flag.
				bool AllowModes = myInstance.Values.Editor.AllowModes;

				Artech.Genexus.Common.Objects.Group DefinitionKeyGroup = null;

				// These locals are declared without initializers, so both branches of the
				// Definition test must assign each one for the code to compile. Locals initialized
				// to empty, such as DefinitionPrefix, DefinitionId, DefinitionParentId,
				// DefinitionParentValue, TrnKeysCriteria and DefinitionAttributesDescription, keep
				// that value when there is no definition.
				string AttributesString;
				string TrnKeysConditions = "";
				string TrnKeysCriteria = "";
				string DefinitionAttributesPrefix;
				string DefinitionPrefix = "";
				string AttOAVAttributeId;
				string AttOAVAttributeDataType;
				string AttOAVAttributeDataLength;
				string AttOAVAttributeDataDecimals;
				string AttOAVAttributeDataFrom;
				string AttOAVAttributeDataTo;
				string AttOAVAttributeControlType;
				string AttOAVAttributeReferentialIntegrity;
				string AttOAVAttributeControlCheckBoxSelected;
				string AttOAVAttributeControlCheckBoxUnselected;
				string AttOAVAttributeDescription;
				string AttOAVAttributeControlShowDescriptions;
				string AttOAVAttributeControlNullDescription;
				string AttOAVAttributePicture;
				string AttOAVAttributeOrderedValues;
				string AttOAVAttributeDefaultValues;
				string AttOAVAttributeValidationId;
				string AttOAVAttributeValidationURL;
				string AttOAVAttributePromptId;
				string AttOAVAttributePromptURL;
				string DefinitionId = "";
				string DefinitionParentId = "";
				string DefinitionParentValue = "";
				string DefinitionOrder = "";
				string DefinitionCategory;
				string DefinitionRequired;
				string DefinitionReadOnly;
				string DefinitionDynamicReadOnlyURL;
				string DefinitionClass;
				string DefinitionValidationId;
				string DefinitionValidationURL;
				string DefinitionFormula;
				string DefinitionAttributesDescription = "";

				if(Definition != null)
				{
					// AttributesString is built here with a space separator and no prefix, the
					// form used after For Each Order. TrnKeysCriteria uses ", " and "&", the form
					// passed as arguments to the child-existence call.
					DefinitionKeyGroup = Definition.Structure.Root.PrimaryKey;

					AttributesString =  GlobalOAV.AttributesString(DefinitionKeyGroup, " ", "");
					DefinitionAttributesPrefix = myInstance.Definition.AttributesPrefix;
					// Names derive in two steps: the instance's attribute prefix yields
					// DefinitionPrefix, and every definition name below is derived from
					// DefinitionPrefix, so changing that one setting renames all of them together.
					DefinitionPrefix = GlobalOAVConfig.Config.Suffix("DefinitionAttributes", DefinitionAttributesPrefix);
					DefinitionId = GlobalOAVConfig.Config.Suffix("DefinitionId", DefinitionPrefix);
					DefinitionParentId = GlobalOAVConfig.Config.Suffix("DefinitionParentId", DefinitionPrefix);
					DefinitionParentValue = GlobalOAVConfig.Config.Suffix("DefinitionParentValue", DefinitionPrefix);
					AttOAVAttributeId = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId", DefinitionPrefix);
					AttOAVAttributeDataType = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDataType", DefinitionPrefix);
					AttOAVAttributeDataLength = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDataLength", DefinitionPrefix);
					AttOAVAttributeDataDecimals = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDataDecimals", DefinitionPrefix);
					AttOAVAttributeDataFrom = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDataFrom", DefinitionPrefix);
					AttOAVAttributeDataTo = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDataTo", DefinitionPrefix);
					AttOAVAttributeControlType = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeControlType", DefinitionPrefix);
					AttOAVAttributeReferentialIntegrity = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeReferentialIntegrity", DefinitionPrefix);
					AttOAVAttributeControlCheckBoxSelected = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeControlCheckBoxSelected", DefinitionPrefix);
					AttOAVAttributeControlCheckBoxUnselected = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeControlCheckBoxUnselected", DefinitionPrefix);
					AttOAVAttributeDescription = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDescription", DefinitionPrefix);
					AttOAVAttributeControlShowDescriptions = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeControlShowDescriptions", DefinitionPrefix);
					AttOAVAttributeControlNullDescription = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeControlNullDescription", DefinitionPrefix);
					AttOAVAttributePicture = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributePicture", DefinitionPrefix);
					AttOAVAttributeOrderedValues = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeOrderedValues", DefinitionPrefix);
					AttOAVAttributeDefaultValues = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeDefaultValues", DefinitionPrefix);
					AttOAVAttributeValidationId = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValidationId", DefinitionPrefix);
					AttOAVAttributeValidationURL = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValidationURL", DefinitionPrefix);
					AttOAVAttributePromptId = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributePromptId", DefinitionPrefix);
					AttOAVAttributePromptURL = GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributePromptURL", DefinitionPrefix);
					DefinitionOrder = GlobalOAVConfig.Config.Suffix("DefinitionOrder", DefinitionPrefix);
					DefinitionCategory = GlobalOAVConfig.Config.Suffix("DefinitionCategory", DefinitionPrefix);
					DefinitionRequired = GlobalOAVConfig.Config.Suffix("DefinitionRequired", DefinitionPrefix);
					DefinitionReadOnly = GlobalOAVConfig.Config.Suffix("DefinitionReadOnly", DefinitionPrefix);
					DefinitionDynamicReadOnlyURL = GlobalOAVConfig.Config.Suffix("DefinitionDynamicReadOnlyURL", DefinitionPrefix);
					DefinitionClass = GlobalOAVConfig.Config.Suffix("DefinitionClass", DefinitionPrefix);
					DefinitionValidationId = GlobalOAVConfig.Config.Suffix("DefinitionValidationId", DefinitionPrefix);
					DefinitionValidationURL = GlobalOAVConfig.Config.Suffix("DefinitionValidationURL", DefinitionPrefix);
					DefinitionFormula = GlobalOAVConfig.Config.Suffix("DefinitionFormula", DefinitionPrefix);
					DefinitionAttributesDescription = GlobalOAVConfig.Config.Suffix("DefinitionAttributesDescription", DefinitionPrefix);
					// TrnKeysConditions is emitted right after each For Each Order line in the
					// load loop and in 'Keep & Check Values'.
					TrnKeysConditions = GlobalOAV.WhereTrnKeysAsVariables(Definition, 0, 0);
					TrnKeysCriteria = GlobalOAV.AttributesString(Definition.Structure.Root.PrimaryKey, ", ", "&");
				}
				else
				{
					// Without a definition, rows are ordered by the system object name attribute
					// alone, and the attribute-level names come from plain system attributes
					// instead of prefixed subtypes.
					AttributesString =  GlobalOAVConfig.Config.SystemAttribute("SystemObjectName");

					AttOAVAttributeId = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId");
					AttOAVAttributeDataType = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataType");
					AttOAVAttributeDataLength = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataLength");
					AttOAVAttributeDataDecimals = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataDecimals");
					AttOAVAttributeDataFrom = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataFrom");
					AttOAVAttributeDataTo = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataTo");
					AttOAVAttributeControlType = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeControlType");
					AttOAVAttributeReferentialIntegrity = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeReferentialIntegrity");
					AttOAVAttributeControlCheckBoxSelected = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeControlCheckBoxSelected");
					AttOAVAttributeControlCheckBoxUnselected = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeControlCheckBoxUnselected");
					AttOAVAttributeDescription = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDescription");
					AttOAVAttributeControlShowDescriptions = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeControlShowDescriptions");
					AttOAVAttributeControlNullDescription = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeControlNullDescription");
					AttOAVAttributePicture = GlobalOAVConfig.Config.SystemAttribute("OAVAttributePicture");
					AttOAVAttributeOrderedValues = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeOrderedValues");
					AttOAVAttributeDefaultValues = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDefaultValues");
					AttOAVAttributeValidationId = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValidationId");
					AttOAVAttributeValidationURL = GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValidationURL");
					AttOAVAttributePromptId = GlobalOAVConfig.Config.SystemAttribute("OAVAttributePromptId");
					AttOAVAttributePromptURL = GlobalOAVConfig.Config.SystemAttribute("OAVAttributePromptURL");
					DefinitionOrder = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeOrder");
					DefinitionCategory = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeCategory");
					DefinitionRequired = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeRequired");
					DefinitionReadOnly = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeReadOnly");
					DefinitionDynamicReadOnlyURL = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeDReadURL");
					DefinitionClass = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeClass");
					DefinitionValidationId = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeValidId");
					DefinitionValidationURL = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeValidURL");
					DefinitionFormula = GlobalOAVConfig.Config.SystemAttribute("SystemObjectOAVAttributeFormula");
					string SystemObjectName = InstanceHelper.SystemObjectOAVReference(myInstance).SystemObjectName;
					// The condition pins both loops to one system object by quoting its name as a
					// string literal. For a system object named Xyz the text is Where, the
					// configured name attribute, an equals sign and "Xyz".
					TrnKeysConditions = string.Format("Where {0} = \"{1}\"",GlobalOAVConfig.Config.SystemAttribute("SystemObjectName"),SystemObjectName);
				}

				// ValuesKeysVariables lists the values transaction's primary key as
				// comma-separated variables. It is passed to the dynamic read-only call and to
				// every values procedure called in 'Save Values'.
				string ValuesKeysVariables = GlobalOAV.AttributesString(Values.Structure.Root.PrimaryKey, ", ", "&");
				string ValuesPrefix = myInstance.Values.AttributesPrefix;
				// WRI and WORI names each take two steps from ValuesPrefix: a group name first,
				// then the id, string, memo and blob names from that group. In 'Return Value' the
				// WRI names are read when &OAVAttributeReferentialIntegrity is true and the WORI
				// names otherwise. 'Check Value' also reads WRI for dynamic check boxes.
				string ValuesWRIAttributes = GlobalOAVConfig.Config.Suffix("ValuesWRIAttributes", ValuesPrefix);
				string ValuesWRIId = GlobalOAVConfig.Config.Suffix("ValuesWRIId", ValuesWRIAttributes);
				string ValuesWORIAttributes = GlobalOAVConfig.Config.Suffix("ValuesWORIAttributes", ValuesPrefix);
				string ValuesWORIId = GlobalOAVConfig.Config.Suffix("ValuesWORIId", ValuesWORIAttributes);
				string ValuesWORIString = GlobalOAVConfig.Config.Suffix("ValuesWORIString", ValuesWORIAttributes);
				string ValuesWORIMemo = GlobalOAVConfig.Config.Suffix("ValuesWORIMemo", ValuesWORIAttributes);
				string ValuesWORIBlob = GlobalOAVConfig.Config.Suffix("ValuesWORIBlob", ValuesWORIAttributes);
				// EditBoxLengths returns a semicolon-separated list, and its last entry is kept as
				// StringLengthSave. For "20;40;80" that is "80", so each character case chain
				// tests <= 20 and <= 40 and ends with Otherwise for the 80 control. Entries are
				// compared by value, so an earlier entry equal to the last would also produce
				// Otherwise.
				string StringLengthSaveWindow = GlobalOAVConfig.Config.EditBoxLengths("Character");
				string StringLengthSave = StringLengthSaveWindow.Split(';')[StringLengthSaveWindow.Split(';').Length-1];
				// Standard Events.

				Write(writer, "Event Start\r\n");

				// The reference block gets the current IndentLevel and the pattern instance. It
				// renders straight into Response with m_NewLinePending passed by reference, so its
				// pending-newline state carries back into this template.
				CompileReferenceBlock();
				if (m_ReferenceBlock != null)
				{
					m_ReferenceBlock.SetProperty("IndentLevel", IndentLevel);
					m_ReferenceBlock.SetProperty("PatternInstance", Instance);
					m_ReferenceBlock.Render(Response, ref m_NewLinePending);
				}

				Write(writer, Variables.WindowTypeBlock());

				Write(writer, "\r\n\r\n\t");

				// &IsModified starts false on each Start. The grid load reads stored edits only
				// after Enter, 'EditBox.IsValid' or the combo click has set it true.
				Write(writer, "&IsModified = Boolean.False\r\n\t&IsModified.Visible = 0\r\n");

				// This block receives Instance and Element besides IndentLevel and renders into
				// Response inside the Start event, before the scroll support is written.
				CompileDefinitionFindTrnKeysBlock();
				if (m_DefinitionFindTrnKeysBlock != null)
				{
					m_DefinitionFindTrnKeysBlock.SetProperty("IndentLevel", IndentLevel);
					m_DefinitionFindTrnKeysBlock.SetProperty("Instance", Instance);
					m_DefinitionFindTrnKeysBlock.SetProperty("Element", Element);
					m_DefinitionFindTrnKeysBlock.Render(Response, ref m_NewLinePending);
				}

				Write(writer, "\t");

				// EditorImageName, the editor name with an underscore appended, is passed to
				// PPEXE_DeDIV03 here and to OAVDivFix in the scripts below, so both receive the
				// same string; an editor named Foo gives Foo_.
				Write(writer, "// Scrollable Form support.\r\n\tcall(PPEXE_DeDIV03 ,\"");
				Write(writer, EditorImageName);
				Write(writer, "\" ,\"OAVDiv\" ,Boolean.False ,'' ,'' ,'' ,&sHTML )\r\n\thtmDivIni.Format  = 2\r\n\thtmDivIni.Caption = &sHTML.Initial\r\n\thtmDivFin.Format  = 2\r\n\thtmDivFin.Caption = &sHTML.Final\r\n\r\n");
				// With modes allowed, Display mode hides the Enter button. The two border images
				// beside it are hidden only when the form's border programming style is exactly
				// PXTools.
				if(AllowModes)
				{
					Write(writer, "\t");

					Write(writer, "If &Mode = TrnMode.Display\t\t\r\n\t\tbtnEnter.Visible      = 0\r\n");
					if(Config.Form.BorderProgrammingStyle == "PXTools")
					{
						Write(writer, "\t\t");

						Write(writer, "imgEnterLeft.Visible  = 0\r\n\t\timgEnterRight.Visible = 0\r\n");
					}

					Write(writer, "\t");

					Write(writer, "EndIf\t\r\n");
				}

				Write(writer, "\r\n\t");

				// Scripts are fetched by PLoadScripts, one OAVDivFix call is appended, and the
				// list goes to PSetScripts. The grid load then starts by pulling stored edits back
				// from XML when the page was modified, and runs 'Check Default' to set &Default.
				Write(writer, "// Define Scripts to run at the end of the HTML.\r\n\tPLoadScripts.call(&Scripts )\r\n\t&Scripts.Add('OAVDivFix(\"");
				Write(writer, EditorImageName);
				Write(writer, "\");')\r\n\tPSetScripts.call(&Scripts )\t\r\nEndEvent  // Start\r\n\r\nEvent subOAVAttributes.Load\r\n\tIf &IsModified = Boolean.True\r\n\t\t&OAVEditorValuesString = PPEXE_DeSUV02.Udp(&Pgmname ,\"EditorValues\" )\r\n\t\t&OAVEditorValues.FromXml(&OAVEditorValuesString)\r\n\tEndIf\r\n\tDo 'Check Default'\r\n");
				// With dependencies, the load becomes a Do While walk of the attribute tree. Each
				// pass lists rows under &ParentId that come after &Order and stops after the first
				// line that has children. It then pushes parent, order and parent value onto the
				// three collections and descends. A pass without such a line pops the last saved
				// level, and an empty stack sets &Exit.
				if(p.AllowDependencies)
				{
					Write(writer, "\t");

					Write(writer, "&Exit = False\r\n\t&"+DefinitionParentId+".SetEmpty()\r\n\t&"+DefinitionOrder+".SetEmpty()\r\n\t&"+DefinitionParentValue+".SetEmpty()\r\n\tDo While not &Exit\r\n\t\t&FindChild = False\r\n");
				}

				Write(writer, "\t\t");

				// The outer loop runs over definition rows ordered by keys, then class when
				// classes exist, parent id with dependencies, then category. 'Hide All' runs
				// before the category caption is shown and after every Load, so the caption
				// appears only on the first line loaded in each outer pass.
				Write(writer, "For Each Order "+AttributesString+(HasClasses ? " "+DefinitionClass : "")+(p.AllowDependencies ? " "+DefinitionParentId : "")+" "+DefinitionCategory+"\r\n\t\t\t"+TrnKeysConditions+"\r\n");
				if(HasClasses)
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+DefinitionClass+" "+"= &"+DefinitionClass+"\r\n");
				}
				if(p.AllowDependencies)
				{
					Write(writer, "\t\t\t");

					// The When clauses make the parent filter conditional: an empty parent id
					// variable selects top-level rows whose parent id is null, and any other value
					// selects the children of that id.
					Write(writer, "Where "+DefinitionParentId+" "+"= &"+DefinitionParentId+" "+"When not &"+DefinitionParentId+".IsEmpty()\r\n\t\t\tWhere "+DefinitionParentId+".IsNull() When &"+DefinitionParentId+".IsEmpty()\r\n");
				}

				Write(writer, "\t\t\t");

				Write(writer, "Do 'Hide All'\r\n\t\t\tIf .NOT. null("+DefinitionCategory+")\r\n\t\t\t\ttxtCategory.Caption = "+DefinitionCategory+"\r\n\t\t\t\t");

				Write(writer, "txtCategory.Visible = Boolean.True\r\n\t\t\tEndIf\r\n\t\t\tFor Each Order "+DefinitionOrder+"\r\n");
				if(p.AllowDependencies)
				{
					Write(writer, "\t\t\t\t");

					// Resuming after the saved order lets a pass that returns from a child level
					// continue with the next sibling instead of repeating those already loaded.
					// Rows are also limited to those whose parent value equals the value chosen
					// for the parent, or to null parent values at the top.
					Write(writer, "Where "+DefinitionOrder+" "+"> &"+DefinitionOrder+"\r\n\t\t\t\t");

					Write(writer, "Where "+DefinitionParentValue+" "+"= &"+DefinitionParentValue+" "+"When not &"+DefinitionParentValue+".IsEmpty()\r\n\t\t\t\tWhere "+DefinitionParentValue+".IsNull() When &"+DefinitionParentValue+".IsEmpty()\r\n");
				}

				Write(writer, "\t\t\t\t");

				Write(writer, "Defined By "+DefinitionCategory+"\r\n");
				if(p.AllowDependencies)
				{
					Write(writer, "\t\t\t\t");

					// Recording each loaded row's order is what the resume filter reads once this
					// level is popped back from the collections.
					Write(writer, "&"+DefinitionOrder+" "+"= "+DefinitionOrder+"\r\n");
				}
				if(p.HasDefinitionId)
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "&"+DefinitionId+" "+"= "+DefinitionId+"\r\n");
				}

				// Each key attribute is copied into its variable from the prefixed definition
				// attribute; with prefix Def and attribute Code the line reads &Code = DefCode.
				// Without a definition DefinitionPrefix is empty, so the attribute name is used as
				// it stands.
				foreach (AttributeElement Attribute in p.KeyAttributes)
				{
					string SourceIdAttribute = DefinitionPrefix + Attribute.Name;
					
					Write(writer, "\t\t\t\t");
					Write(writer, "&" + Attribute.Name + " " + "= " + SourceIdAttribute + "\r\n");
				}

				Write(writer, "\t\t\t\t");

				// These lines copy the row's metadata into fixed variables that the Do Case below
				// and the subroutines read. &OAVAttributeErrorMessage is cleared first, so a
				// message shows only if 'Return Value' brings one back from the edited values.
				Write(writer, "&OAVAttributeId                        = "+AttOAVAttributeId+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeDescription               = "+AttOAVAttributeDescription+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeDataType                  = "+AttOAVAttributeDataType+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeDataLength                = "+AttOAVAttributeDataLength+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeDataDecimals              = "+AttOAVAttributeDataDecimals+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeControlType               = "+AttOAVAttributeControlType+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeControlShowDescriptions   = "+AttOAVAttributeControlShowDescriptions+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeReferentialIntegrity      = "+AttOAVAttributeReferentialIntegrity+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeControlCheckBoxSelected   = "+AttOAVAttributeControlCheckBoxSelected+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeControlCheckBoxUnselected = "+AttOAVAttributeControlCheckBoxUnselected+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeValuesOrdered             = "+AttOAVAttributeOrderedValues+"\r\n\t\t\t\t");

				Write(writer, "&OAVAttributeValueDefault              = "+AttOAVAttributeDefaultValues+"\r\n\t\t\t\t");

				// Read-only is decided in order: a non-null formula or the read-only flag wins.
				// Otherwise a null dynamic read-only name means editable, and any other name is
				// called with the values keys to set &IsReadOnly. &OAVAttEnable then holds 0 or 1
				// for every control's Enabled.
				Write(writer, "&OAVAttributeErrorMessage              = \"\"\r\n\t\t\t\t\r\n\t\t\t\tIf (.NOT. null("+DefinitionFormula+")) .Or. "+DefinitionReadOnly+"\r\n\t\t\t\t\t");

				Write(writer, "&IsReadOnly = Boolean.True\t\t\t\r\n\t\t\t\tElse\t\t\t\t\r\n\t\t\t\t\tIf ("+DefinitionDynamicReadOnlyURL+".IsNull())\t\t\t\t\r\n\t\t\t\t\t\t&IsReadOnly = Boolean.False\t\t\t\t\t\r\n\t\t\t\t\tElse\r\n\t\t\t\t\t\t&DynamicCallReferenceName = "+DefinitionDynamicReadOnlyURL+"\r\n\t\t\t\t\t\t");

				// The description label appends the definition attributes description only when
				// p.HasKeyAttributes holds; without a definition that name is empty.
				Write(writer, "call(&DynamicCallReferenceName,"+ValuesKeysVariables+",&IsReadOnly)\r\n\t\t\t\t\tEndIf\r\n\t\t\t\tEndIf\r\n\t\t\t\tIf &IsReadOnly = Boolean.True\r\n\t\t\t\t\t&OAVAttEnable = 0\t\t\t\t\r\n\t\t\t\tElse\r\n\t\t\t\t\t&OAVAttEnable = 1\r\n\t\t\t\tEndIf\r\n\t\t\t\t\r\n\t\t\t\tIf .NOT. null(&OAVAttributeDescription)\r\n\t\t\t\t\tlblOAVAttributeDescription.Caption = &OAVAttributeDescription "+(p.HasKeyAttributes ? " + "+DefinitionAttributesDescription : "")+"\r\n\t\t\t\t\t");

				// Control type picks the widgets. Both check box types show the subOAVCheck grid,
				// dynamic combo and radio take their value from 'Return Value' and their items
				// from 'Get Attribute Values', and edit boxes pick a control by data type. The
				// combo's first item is the null code with the null description, so an empty
				// choice stays selectable.
				Write(writer, "lblOAVAttributeDescription.Visible = 1\r\n\t\t\t\tEndIf\r\n\t\t\t\tDo Case\r\n\t\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicCheckBox .OR.\r\n\t\t\t\t\t\t&OAVAttributeControlType = ControlType.CheckBox\r\n\t\t\t\t\t\tsubOAVCheck.Visible = 1\r\n\t\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicComboBox .OR. \r\n\t\t\t\t\t\t&OAVAttributeControlType = ControlType.DynamicRadioButton\r\n\t\t\t\t\t\tDo 'Return Value'\r\n\t\t\t\t\t\tIf &OAVAttributeControlType = ControlType.DynamicComboBox\r\n\t\t\t\t\t\t   &OAVAttributeControlValueDescription = "+AttOAVAttributeControlNullDescription+"\r\n\t\t\t\t\t\t   ");

				Write(writer, "&OAVCtlCmbValueCode                  = &OAVAttributeValueCode\r\n\t\t\t\t\t\t   &OAVCtlCmbValueCode.Visible          = 1\r\n\t\t\t\t\t\t   &OAVCtlCmbValueCode.Enabled\t\t\t= &OAVAttEnable\r\n\t\t\t\t\t\t   &OAVCtlCmbValueCode.Clear()\r\n\t\t\t\t\t\t   &OAVCtlCmbValueCode.Additem(nullvalue(&OAVAttributeValueCode) ,&OAVAttributeControlValueDescription )\r\n");
				if(AllowModes)
				{
					Write(writer, "\t\t\t        \t\t");

					// Each AllowModes block disables the control in Display mode and otherwise
					// sets its BackStyle to 1; the same pair is emitted for every control type
					// below.
					Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t        \t\t\t&OAVCtlCmbValueCode.Enabled = 0\r\n\t\t\t        \t\tElse\r\n\t\t\t        \t\t\t// WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t        \t\t\t&OAVCtlCmbValueCode.BackStyle = 1\r\n\t\t\t        \t\tEndIf\r\n");
				}

				Write(writer, "\t\t\t\t\t\t");

				Write(writer, "Else\r\n\t\t\t\t\t\t   &OAVCtlRadValueCode         = &OAVAttributeValueCode\r\n\t\t\t\t\t\t   &OAVCtlRadValueCode.Visible = 1\r\n\t\t\t\t\t\t   &OAVCtlRadValueCode.Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t   &OAVCtlRadValueCode.Clear()\r\n");
				if(AllowModes)
				{
					Write(writer, "\t\t\t        \t\t");

					Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t        \t\t\t&OAVCtlRadValueCode.Enabled = 0\r\n\t\t\t        \t\tElse\r\n\t\t\t        \t\t\t// WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t        \t\t\t&OAVCtlRadValueCode.BackStyle = 1\r\n\t\t\t        \t\tEndIf\r\n");
				}

				Write(writer, "\t\t\t\t\t\t");

				// Character edit boxes split on picture: @! uses the Upp controls and any other
				// picture uses the Low controls. Each side has one control per configured length.
				Write(writer, "EndIf\r\n\t\t\t\t\t\tDo 'Get Attribute Values'\r\n\t\t\t\t   Case &OAVAttributeControlType = ControlType.EditBox\r\n\t\t\t\t\t\tDo 'Return Value'\r\n\t\t\t\t\t\tDo Case\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Character\r\n\t\t\t\t\t\t\t\tIf "+AttOAVAttributePicture+" "+"= \"@!\"\r\n\t\t\t\t\t\t\t\t   Do Case\r\n");
				string[] StringLength = StringLengthSaveWindow.Split(';');
				// The first length at or above the attribute length wins. With lengths 20;40;80, a
				// length of 30 fails <= 20 and matches <= 40, giving the 40 control, while 100
				// falls to Otherwise and the 80 control.
				foreach(string sLength in StringLength)
				{
					if(sLength != StringLengthSave)
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t  ");

						Write(writer, "Case &OAVAttributeDataLength <= "+sLength+"\r\n");
					}
					else
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t  ");

						Write(writer, "Otherwise \r\n");
					}

					Write(writer, "\t\t\t\t\t\t\t\t\t\t   ");

					// Each branch shows its control, fills it from the value code and stores its
					// InternalName in &EditInternalName, which the prompt link and the onblur
					// script address the field by.
					Write(writer, "&OAVCtlEdtChrUpp"+sLength+".Visible = 1\r\n\t\t\t\t\t\t\t\t\t\t   &OAVCtlEdtChrUpp"+sLength+".Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t\t\t\t\t   &OAVCtlEdtChrUpp"+sLength+"         "+"= &OAVAttributeValueCode\r\n\t\t\t\t\t\t\t\t\t\t   &EditInternalName = &OAVCtlEdtChrUpp"+sLength+".InternalName\r\n");
					if(AllowModes)
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t\t   ");

						Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t                           \t\t  &OAVCtlEdtChrUpp"+sLength+".Enabled = 0\r\n\t\t\t\t\t\t\t\t\t\t   Else\r\n\t\t\t                           \t\t  // WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t                           \t\t  &OAVCtlEdtChrUpp"+sLength+".BackStyle = 1\r\n\t\t\t\t\t\t\t\t\t\t   EndIf\r\n");
					}
				}

				Write(writer, "\t\t\t\t\t\t\t\t   ");

				Write(writer, "EndCase\r\n\t\t\t\t\t\t\t\tElse\r\n\t\t\t\t\t\t\t\t   Do Case\r\n");
				StringLength = StringLengthSaveWindow.Split(';');
				foreach(string sLength in StringLength)
				{
					if(sLength != StringLengthSave)
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t  ");

						Write(writer, "Case &OAVAttributeDataLength <= "+sLength+"\r\n");
					}
					else
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t  ");

						Write(writer, "Otherwise \r\n");
					}

					Write(writer, "\t\t\t\t\t\t\t\t\t\t   ");

					Write(writer, "&OAVCtlEdtChrLow"+sLength+".Visible = 1\r\n\t\t\t\t\t\t\t\t\t\t   &OAVCtlEdtChrLow"+sLength+".Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t\t\t\t\t   &OAVCtlEdtChrLow"+sLength+"         "+"= &OAVAttributeValueCode\r\n\t\t\t\t\t\t\t\t\t\t   &EditInternalName = &OAVCtlEdtChrLow"+sLength+".InternalName\r\n");
					if(AllowModes)
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t\t   ");

						Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t                           \t\t  &OAVCtlEdtChrLow"+sLength+".Enabled = 0\r\n\t\t\t\t\t\t\t\t\t\t   Else\r\n\t\t\t                           \t\t  // WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t                           \t\t  &OAVCtlEdtChrLow"+sLength+".BackStyle = 1\r\n\t\t\t\t\t\t\t\t\t\t   EndIf\r\n");
					}
				}

				Write(writer, "\t\t\t\t\t\t\t\t   ");

				// Dates are filled with FromString from the text value code, while memo controls
				// take &OAVAttributeValueMemo instead of the code.
				Write(writer, "EndCase\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Date\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtDte.Visible = 1\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtDte.Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtDte.FromString(&OAVAttributeValueCode)\r\n\t\t\t\t\t\t\t\t&EditInternalName = &OAVCtlEdtDte.InternalName\r\n");
				if(AllowModes)
				{
					Write(writer, "\t\t\t\t\t\t\t\t");

					Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t                \t\t&OAVCtlEdtDte.Enabled = 0\r\n\t\t\t\t\t\t\t\tElse\r\n\t\t\t                \t\t// WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t                \t\t&OAVCtlEdtDte.BackStyle = 1\r\n\t\t\t\t\t\t\t\tEndIf\r\n");
				}

				Write(writer, "\t\t\t\t\t\t   ");

				Write(writer, "Case &OAVAttributeDataType = DataType.Memo\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtMem.Visible = 1\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtMem.Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtMem         = &OAVAttributeValueMemo\r\n");
				if(AllowModes)
				{
					Write(writer, "\t\t\t\t\t\t\t\t");

					Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t                \t\t&OAVCtlEdtMem.Enabled = 0\r\n\t\t\t\t\t\t\t\tElse\r\n\t\t\t                \t\t// WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t                \t\t&OAVCtlEdtMem.BackStyle = 1\r\n\t\t\t\t\t\t\t\tEndIf\r\n");
				}

				Write(writer, "\t\t\t\t\t\t   ");

				// Numeric controls are chosen by length and decimals together: the first pair
				// whose length and decimals both cover the attribute wins. With pairs (10,0),
				// (10,2), (18,4), an attribute of 8 digits and 2 decimals fails the first on
				// decimals and takes the second.
				Write(writer, "Case &OAVAttributeDataType = DataType.Numeric\r\n\t\t\t\t\t\t\t\tDo Case\r\n");
				ArrayList Numerics = NumericLengths.DecimalLengthAscending();
				foreach(NumericLength myNumericLength in Numerics)
				{
					// The last element of the ascending list becomes "Otherwise", so a numeric
					// attribute larger than every listed length/decimal pair falls into the widest
					// control. This is a reference comparison against the list's final element, not
					// a value comparison.
					if(myNumericLength != Numerics[Numerics.Count-1])
					{
						Write(writer, "\t\t\t\t\t\t\t\t   ");

						Write(writer, "Case &OAVAttributeDataLength   <= "+myNumericLength.Length+" "+".AND.\r\n\t\t\t\t\t\t\t\t\t\t&OAVAttributeDataDecimals <= "+myNumericLength.Decimal+"\r\n");
					}
					else
					{
						Write(writer, "\t\t\t\t\t\t\t\t   ");

						Write(writer, "Otherwise\r\n");
					}

					Write(writer, "\t\t\t\t\t\t\t\t\t\t");

					Write(writer, "&OAVCtlEdtNum"+myNumericLength.Suffix+".Visible = 1\r\n\t\t\t\t\t\t\t\t\t\t&OAVCtlEdtNum"+myNumericLength.Suffix+".Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t\t\t\t\t&OAVCtlEdtNum"+myNumericLength.Suffix+".FromString(&OAVAttributeValueCode)\r\n\t\t\t\t\t\t\t\t\t\t&EditInternalName = &OAVCtlEdtNum"+myNumericLength.Suffix+".InternalName\r\n");
					if(AllowModes)
					{
						Write(writer, "\t\t\t\t\t\t\t\t\t\t   ");

						Write(writer, "If &Mode = TrnMode.Display\r\n\t\t\t                           \t\t  &OAVCtlEdtNum"+myNumericLength.Suffix+".Enabled = 0\r\n\t\t\t\t\t\t\t\t\t\t   Else\r\n\t\t\t                           \t\t  // WorkArrownd for GeneXus Java U6 Bug.\r\n\t\t\t                           \t\t  &OAVCtlEdtNum"+myNumericLength.Suffix+".BackStyle = 1\r\n\t\t\t\t\t\t\t\t\t\t   EndIf\r\n");
					}
				}

				Write(writer, "\t\t\t\t\t\t\t\t");

				// Blob lines show the table, field and button, and the field is filled from
				// &OAVAttributeValueBlob rather than from the value code.
				Write(writer, "EndCase\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Blob\r\n\t\t\t\t\t\t\t\ttblBlob.Visible\t       = 1\t\t\t                \r\n\t\t\t\t\t\t\t\t&OAVCtlEdtBlob.Visible = 1\r\n\t\t\t\t\t\t\t\t&OAVCtlEdtBlob.Enabled  = &OAVAttEnable\r\n\t\t\t\t\t\t\t\tbtnBlob.Visible\t\t   = 1\r\n\t\t\t\t\t\t\t\ttblBlob.Visible        = 1\r\n");
				if(AllowModes)
				{
					Write(writer, "\t\t\t\t\t\t\t\t");

					Write(writer, "If .NOT. &Mode = TrnMode.Display\r\n\t\t\t                \t\t&OAVCtlEdtBlob.Visible = 1\r\n\t\t\t\t\t\t\t\tEndIf\r\n");
				}

				Write(writer, "\t\t\t\t\t\t\t\t");

				// A non-null prompt id shows imgPrompt linked to EditorPrompt. The link carries
				// the trimmed attribute id, the form field named by &EditInternalName, the
				// lowercased prompt name and the Popup object variable. With integrity and
				// descriptions both on, the field gets an onblur handler.
				Write(writer, "&OAVCtlEdtBlob\t\t   = &OAVAttributeValueBlob\r\n\t\t\t\t\t\tEndCase\r\n\t\t\t\t\t\tIf .NOT. null("+AttOAVAttributePromptId+")\r\n\t\t\t\t\t\t\timgPrompt.Visible = 1\r\n\t\t\t\t\t\t\timgPrompt.Link    = \"javascript:EditorPrompt('\" + Trim(&OAVAttributeId.ToString()) + \"',document.forms[\" + \"0\" + \"].\" + &EditInternalName + \",'\" + Trim("+AttOAVAttributePromptURL+".ToLower()) + \"','\" + "+Variables.ObjectVar("Popup")+" "+"+ \"')\"\r\n\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\tIf "+AttOAVAttributeReferentialIntegrity+" "+".AND. "+AttOAVAttributeControlShowDescriptions+"\r\n\t\t\t\t\t\t\t");

				// The onblur script runs gxonchange and then clicks bivEditBox, and 'Get Value
				// Description' shows the code's description. After the case, any error message
				// becomes the alert tooltip, Load adds the line, and 'Hide All' resets every
				// control before the next row.
				Write(writer, "&Script = 'document.getElementById(\"' + &EditInternalName + '\").onblur = function(){ gxonchange(this); document.forms[' + '0' + '].' + bivEditBox.InternalName + '.click();};'\r\n\t\t\t\t\t\t\tPPEXE_AddScript.Call(&Script)\r\n\t\t\t\t\t\t\tDo 'Get Value Description'\r\n\t\t\t\t\t\tEndIf\r\n\t\t\t\tEndCase\r\n\t\t\t\tIf .NOT. null(&OAVAttributeErrorMessage)\r\n\t\t\t\t\timgAlert.TooltipText = &OAVAttributeErrorMessage\r\n\t\t\t\t\timgAlert.Visible     = 1\r\n\t\t\t\tEndIf\r\n\t\t\t\tLoad\r\n\t\t\t\tDo 'Hide All'\r\n");
				if(p.AllowDependencies)
				{
					Write(writer, "\t\t\t\t");

					// After each Load, ValidateAttributeChildsExistance is called with the
					// definition keys, the row's id and the value code just shown. A true result
					// leaves both loops at once, so the children are listed right under their
					// parent.
					Write(writer, "&FindChild = True\r\n\t\t\t\t&HasChilds = "+ObjectNames.ProcedureFullName(myInstance.Definition.ValidateAttributeChildsExistance)+".Udp("+TrnKeysCriteria+" "+","+DefinitionId+" "+",&OAVAttributeValueCode)\r\n\t\t\t\t&"+DefinitionId+" "+"= "+DefinitionId+"\r\n\t\t\t\t"+"&"+DefinitionOrder+" "+"= "+DefinitionOrder+"\r\n\t\t\t\t"+"If &HasChilds\r\n\t\t\t\t\tExit\r\n\t\t\t\tEndIf\r\n");
				}

				Write(writer, "\t\t\t");

				Write(writer, "EndFor\r\n");
				if(p.AllowDependencies)
				{
					Write(writer, "\t\t\t");

					Write(writer, "If &HasChilds\r\n\t\t\t\tExit\r\n\t\t\tEndIf\r\n");
				}

				Write(writer, "\t\t");

				Write(writer, "EndFor\r\n");
				if(p.AllowDependencies)
				{
					Write(writer, "\t\t");

					// Example: top-level A (order 1) has child C, and top-level B has order 2.
					// Pass 1 loads A, finds children, pushes an empty parent with order 1 and
					// descends to A with A's value. Pass 2 loads C, finds none and pops back to
					// the top at order 1. Pass 3 loads B, and the empty stack sets &Exit.
					Write(writer, "If &FindChild and &HasChilds\r\n\t\t\t&"+DefinitionParentId+"Collection.Add(&"+DefinitionParentId+")\r\n\t\t\t&"+DefinitionOrder+"Collection.Add(&"+DefinitionOrder+")\r\n\t\t\t&"+DefinitionParentValue+"Collection.Add(&"+DefinitionParentValue+")\r\n\t\t\t&"+DefinitionOrder+".SetEmpty()\r\n\t\t\t&"+DefinitionParentId+" "+"= &"+DefinitionId+"\r\n\t\t\t"+"&"+DefinitionParentValue+" "+"= &OAVAttributeValueCode\r\n\t\tElse\r\n\t\t\tIf &"+DefinitionParentId+"Collection.Count = 0\r\n\t\t\t\t&Exit = True\r\n\t\t\tElse\r\n\t\t\t\t&"+DefinitionParentId+" "+"= &"+DefinitionParentId+"Collection.Item(&"+DefinitionParentId+"Collection.Count)\r\n\t\t\t\t&"+DefinitionParentId+"Collection.Remove(&"+DefinitionParentId+"Collection.Count)\r\n\t\t\t\t&"+DefinitionOrder+" "+"= &"+DefinitionOrder+"Collection.Item(&"+DefinitionOrder+"Collection.Count)\r\n\t\t\t\t&"+DefinitionOrder+"Collection.Remove(&"+DefinitionOrder+"Collection.Count)\r\n\t\t\t\t&"+DefinitionParentValue+" "+"= &"+DefinitionParentValue+"Collection.Item(&"+DefinitionParentValue+"Collection.Count)\r\n\t\t\t\t&"+DefinitionParentValue+"Collection.Remove(&"+DefinitionParentValue+"Collection.Count)\r\n\t\t\tEndIf\r\n\t\tEndIf\r\n\tEndDo\r\n");
				}

				// The check grid loads per attribute line. A dynamic check box gives one line per
				// allowed value, ordered by code when ordering is Key and by user order when it is
				// User, with the description or code as caption. A plain check box gives one
				// uncaptioned line with the attribute's selected and unselected codes. 'Check
				// Value' sets each tick.
				Write(writer, "EndEvent  // subOAVAttributes.Load\r\n   \r\nEvent subOAVCheck.Load\r\n\t&OAVCtlChkValueSelectedCode.Visible   = 0\r\n\t&OAVCtlChkValueUnselectedCode.Visible = 0\r\n\tDo Case\r\n\t   Case &OAVAttributeControlType = ControlType.DynamicCheckBox\r\n\t        For Each Order "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"When &OAVAttributeValuesOrdered = "+GlobalOAVConfig.Config.SystemDomain("OAVValuesOrdered")+".Key\r\n\t                 Order "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueOrder")+" "+"When &OAVAttributeValuesOrdered = "+GlobalOAVConfig.Config.SystemDomain("OAVValuesOrdered")+".User\r\n\t           Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t           &OAVCtlChkValueSelectedCode = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+"\r\n\t           ");

				Write(writer, "If &OAVAttributeControlShowDescriptions\r\n\t              &OAVAttributeControlValueDescription = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueDescription")+"\r\n\t           ");

				Write(writer, "Else\r\n\t              &OAVAttributeControlValueDescription = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+"\r\n\t           ");

				Write(writer, "EndIf\r\n\t           txtChkTxt.Caption = &OAVAttributeControlValueDescription\r\n\t           Do 'Check Value'\r\n\t           &OAVCtlChk = &CheckValue\r\n");
				if(AllowModes)
				{
					Write(writer, "\t           ");

					Write(writer, "If &Mode = TrnMode.Display\r\n\t              &OAVCtlChk.Enabled = 0\r\n\t           Else\r\n\t              // WorkArrownd for GeneXus Java U6 Bug.\r\n\t              &OAVCtlChk.BackStyle = 1\r\n\t           EndIf\r\n");
				}
				Write(writer, "\t           \r\n\t           ");

				Write(writer, "Load\r\n\t        EndFor\r\n\t   Case &OAVAttributeControlType = ControlType.CheckBox\r\n\t        &OAVCtlChkValueSelectedCode   = &OAVAttributeControlCheckBoxSelected\r\n\t        &OAVCtlChkValueUnselectedCode = &OAVAttributeControlCheckBoxUnselected\r\n\t        txtChkTxt.Caption             = \"\"\r\n\t        Do 'Check Value'\r\n\t        &OAVCtlChk = &CheckValue\r\n");
				if(AllowModes)
				{
					Write(writer, "\t        ");

					Write(writer, "If &Mode = TrnMode.Display\r\n\t           &OAVCtlChk.Enabled = 0\r\n\t        Else\r\n\t           // WorkArrownd for GeneXus Java U6 Bug.\r\n\t           &OAVCtlChk.BackStyle = 1\r\n\t        EndIf\r\n");
				}
				Write(writer, "\t        ");

				// Enter validates through 'Check Values' and saves only when &Errors stays false.
				// It then calls the ProcessConfirm procedure with the values keys and returns from
				// a window or shows the saved literal in a component. Otherwise it shows the
				// errors literal, and the messages stay stored with the lines.
				Write(writer, "Load\r\n\tEndCase\r\nEndEvent  // subOAVCheck.Load\r\n\r\nEvent Enter\r\n\t&IsModified = Boolean.True\r\n\tDo 'Check Values'\r\n\tIf &Errors = Boolean.False\r\n\t\tDo 'Save Values'\r\n\t\t"+ObjectNames.ProcedureFullName(myInstance.Values.ProcessConfirm)+".Call("+GlobalOAV.ParmTrnKeysAsVariables(Values)+")\r\n");
				if(IsNotComponent)
				{
					Write(writer, "\t\t");

					Write(writer, "HPEXE_Return(&WindowSelf)\r\n");
				}
				else
				{
					Write(writer, "\t\t");

					Write(writer, "Msg(\""+GlobalOAVConfig.Config.Literal("EditorSavedMessage")+"\")\r\n");
				}

				Write(writer, "\t");

				Write(writer, "Else\r\n\t\tMsg(\""+GlobalOAVConfig.Config.Literal("EditorErrorsMessage")+"\")\r\n\tEndIf\r\nEndEvent  // Enter\r\n\r\n");
				// With dependencies, a combo change stores the current edits and sets &IsModified,
				// so a later grid load reads them and filters dependent rows by the newly chosen
				// value.
				if(p.AllowDependencies)
				{
					Write(writer, "Event &OAVCtlCmbValueCode.Click\r\n\t&IsModified = Boolean.True\r\n\tDo 'Keep Values'\r\nEndEvent\r\n");
				}

				Write(writer, "\r\n");

				// 'EditBox.IsValid' also keeps the edits without counting errors, marking the page
				// modified so the next load shows the typed values.
				Write(writer, "Event 'EditBox.IsValid'\r\n\t&IsModified = Boolean.True\r\n\tDo 'Keep Values'\r\nEndEvent\r\n");
				// Only a WebPanel editor gets a Cancel button event, built from the configured
				// Cancel caption and the instance's model.
				if (myInstance.Values.Editor.Type == "WebPanel")
				{
					Write(writer, new ActionButton("cancel","Cancel",GlobalOAVConfig.Config.StandardAction("Cancel","Caption"),"",Instance.Model).ButtonEvent());
					Write(writer, "\r\n");
				}
				Write(writer, "\r\n");

				// 'Hide All' must name every control the load can make visible. It loops over the
				// same character lengths for both Upp and Low and over every numeric suffix, so a
				// control added to the load needs a line here too.
				Write(writer, "Sub 'Hide All'\r\n\ttxtCategory.Visible                = 0\r\n\tlblOAVAttributeDescription.Visible = 0\r\n\timgAlert.Visible                   = 0\r\n\tsubOAVCheck.Visible                = 0\r\n\t&OAVCtlCmbValueCode.Visible        = 0\r\n\t&OAVCtlRadValueCode.Visible        = 0\r\n\t&OAVCtlEdtMem.Visible              = 0\r\n\t&OAVCtlEdtDte.Visible              = 0\r\n\t\t\r\n");
				StringLength = StringLengthSaveWindow.Split(';');
				foreach(string sLength in StringLength)
				{
					Write(writer, "\t");

					Write(writer, "&OAVCtlEdtChrLow"+sLength+".Visible = 0\r\n\t&OAVCtlEdtChrUpp"+sLength+".Visible = 0\r\n");
				}

				Write(writer, "\r\n");

				// Hiding does not depend on order, so this list comes from LengthDecimalAscending,
				// while the case chains use DecimalLengthAscending, whose last entry becomes
				// Otherwise.
				foreach(NumericLength myNumericLength in NumericLengths.LengthDecimalAscending())
				{
					Write(writer, "\t");

					Write(writer, "&OAVCtlEdtNum"+myNumericLength.Suffix+".Visible = 0\r\n");
				}

				Write(writer, "\t");

				// 'Return Value' picks the value source. Untouched or read-only lines read
				// storage: with no stored values (&Default) the attribute default is kept only if
				// it is an allowed value, and otherwise the WRI or WORI rows are read. Edited
				// lines take the first matching entry of &OAVEditorValues, error message included.
				Write(writer, "imgPrompt.Visible\t\t\t\t\t  = 0\r\n\ttblBlob.Visible\t\t\t\t\t\t  = 0\r\n\t&OAVCtlEdtBlob.Visible\t\t\t\t  = 0\r\n\tbtnBlob.Visible\t\t\t\t\t\t  = 0\r\n\t&OAVAttributeValueDescription.Visible = 0\r\n\t&IsReadOnly.Visible\t\t\t\t\t  = 0\r\nEndSub\r\n\r\nSub 'Return Value'\r\n\t&OAVAttributeValueCode = \"\"\r\n\tIf &IsModified = Boolean.False .or. &IsReadOnly = Boolean.True\r\n\t\tIf &Default = Boolean.True\r\n\t\t\tFor Each\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t\t&OAVAttributeValueCode = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDefaultValues")+"\r\n\t\t\tEndFor\r\n\t\t\tFor Each\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVAttributeValueCode\r\n\t\t\t\t&Find = Boolean.True\r\n\t\t\tWhen None\r\n\t\t\t\t&Find = Boolean.False\r\n\t\t\t\t&OAVAttributeValueCode = nullvalue(&OAVAttributeValueCode )\r\n\t\t\tEndFor\r\n\t\tElse\r\n\t\t\tIf &OAVAttributeReferentialIntegrity\r\n\t\t\t\tFor Each\r\n\t\t\t\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 5, 0)+"\r\n");
				// Stored rows are matched by definition id when p.HasDefinitionId holds. Otherwise
				// they are matched by attribute id, through the WRI subtype or the plain system
				// attribute as AttributeReferenceAsSubtype selects.
				if(p.HasDefinitionId)
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "Where "+ValuesWRIId+" "+"= &"+DefinitionId+"\r\n");
				}
				else
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId",ValuesWRIAttributes)+" "+"= &OAVAttributeId\r\n");
				}
				else
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n");
				}
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "&OAVAttributeValueCode = "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValueCode",ValuesWRIAttributes)+"\r\n");
				}
				else
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "&OAVAttributeValueCode = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+"\r\n");
				}

				Write(writer, "\t\t\t\t");

				Write(writer, "When None\r\n\t\t\t\t\t&OAVAttributeValueCode = nullvalue(&OAVAttributeValueCode )\r\n\t\t\t\tEndFor\r\n\t\t\tElse\r\n\t\t\t\tFor Each\r\n\t\t\t\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 5, 0)+"\r\n");
				if(p.HasDefinitionId)
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "Where "+ValuesWORIId+" "+"= &"+DefinitionId+"\r\n");
				}
				else
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId",ValuesWORIAttributes)+" "+"= &OAVAttributeId\r\n");
				}
				else
				{
					Write(writer, "\t\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n");
				}

				Write(writer, "\t\t\t\t\t");

				// The WORI row supplies code, memo and blob together, and with no row all three
				// are set to null, so values from the line loaded before are not carried over.
				Write(writer, "&OAVAttributeValueCode = "+ValuesWORIString+"\r\n\t\t\t\t\t");

				Write(writer, "&OAVAttributeValueMemo = "+ValuesWORIMemo+"\r\n\t\t\t\t\t");

				Write(writer, "&OAVAttributeValueBlob = "+ValuesWORIBlob+"\r\n\t\t\t\t");

				Write(writer, "When None\r\n\t\t\t\t\t&OAVAttributeValueCode = nullvalue(&OAVAttributeValueCode )\r\n\t\t\t\t\t&OAVAttributeValueMemo = nullvalue(&OAVAttributeValueMemo )\r\n\t\t\t\t\t&OAVAttributeValueBlob = nullvalue(&OAVAttributeValueBlob )\r\n\t\t\t\tEndFor\r\n\t\t\tEndIf\r\n\t\tEndIf\r\n\tElse\r\n\t\tFor &OAVEditorValue in &OAVEditorValues\r\n");
				// Edited entries are matched by Id when definition ids exist and by attribute id
				// otherwise; Exit stops at the first match.
				if(p.HasDefinitionId)
				{
					Write(writer, "\t\t\t");

					Write(writer, "If &OAVEditorValue.Id = &"+DefinitionId+"\r\n");
				}
				else
				{
					Write(writer, "\t\t\t");

					Write(writer, "If &OAVEditorValue.OAVAttributeId = &OAVAttributeId\r\n");
				}

				Write(writer, "\t\t\t\t");

				// Allowed values fill the combo when the control is a dynamic combo and the radio
				// set otherwise, using the same Key or User ordering and the same
				// description-or-code caption rule as the check grid.
				Write(writer, "&OAVAttributeValueCode\t  = &OAVEditorValue.OAVAttributeValueCode\r\n\t\t\t\t&OAVAttributeValueMemo\t  = &OAVEditorValue.OAVAttributeValueMemo\r\n\t\t\t\t&OAVAttributeValueBlob\t  = &OAVEditorValue.OAVAttributeValueBlob\r\n\t\t\t\t&OAVAttributeErrorMessage = &OAVEditorValue.ErrorMessage\r\n\t\t\t\tExit\r\n\t\t\tEndIf\r\n\t\tEndFor\r\n\tEndIf\r\nEndSub // Return Value\r\n\r\nSub 'Get Attribute Values'\r\n\tFor Each Order "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"When &OAVAttributeValuesOrdered = "+GlobalOAVConfig.Config.SystemDomain("OAVValuesOrdered")+".Key\r\n\t\t\t Order "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueOrder")+" "+"When &OAVAttributeValuesOrdered = "+GlobalOAVConfig.Config.SystemDomain("OAVValuesOrdered")+".User\r\n\t   Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t   If &OAVAttributeControlShowDescriptions\r\n\t\t  &OAVAttributeControlValueDescription = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueDescription")+"\r\n\t   ");

				Write(writer, "Else\r\n\t\t  &OAVAttributeControlValueDescription = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+"\r\n\t   ");

				Write(writer, "EndIf\r\n\t   If &OAVAttributeControlType = ControlType.DynamicComboBox\r\n\t\t  &OAVCtlCmbValueCode.Additem("+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+",&OAVAttributeControlValueDescription )\r\n\t   Else\r\n\t\t  &OAVCtlRadValueCode.Additem("+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+",&OAVAttributeControlValueDescription )\r\n\t   EndIf\r\n\tEndFor\r\nEndSub\r\n\r\nSub 'Get Value Description'\r\n\tFor Each\r\n\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVAttributeValueCode\r\n\t\t&OAVAttributeValueDescription = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueDescription")+"\r\n\t");

				// 'Get Value Description' leaves the description empty when the code is not an
				// allowed value and shows the field either way. 'Check Value' sets &CheckValue and
				// &Find in stages: dynamic check boxes and integrity attributes look for a WRI row
				// holding the selected code, and other lines let the WORI string row decide.
				Write(writer, "When None\r\n\t\t&OAVAttributeValueDescription = \"\"\r\n\tEndFor\r\n\t&OAVAttributeValueDescription.Visible = 1\r\nEndSub\r\n\r\nSub 'Check Value'\r\n\tIf &OAVAttributeControlType = ControlType.DynamicCheckBox .OR. &OAVAttributeReferentialIntegrity\r\n\t\tFor Each\r\n\t\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 2, 0)+"\r\n");
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId",ValuesWRIAttributes)+" "+"= &OAVAttributeId\r\n\t\t\tWhere "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValueCode",ValuesWRIAttributes)+" "+"= &OAVCtlChkValueSelectedCode\r\n");
				}
				else
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVCtlChkValueSelectedCode\r\n");
				}

				Write(writer, "\t\t\t");

				// For the WORI path a stored string equal to the selected code ticks the line, and
				// any other stored string leaves it unticked but found.
				Write(writer, "&CheckValue = True\r\n\t\t\t&Find       = Boolean.True\r\n\t\tWhen None\r\n\t\t\t&CheckValue = False\r\n\t\t\t&Find       = Boolean.False\r\n\t\tEndFor\r\n    Else\r\n\t\tFor Each\r\n\t\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 2, 0)+"\r\n");
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId",ValuesWORIAttributes)+" "+"= &OAVAttributeId\r\n");
				}
				else
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n");
				}

				Write(writer, "\t\t\t");

				// Example: a plain check box without integrity, codes Y and N. A stored N gives
				// &CheckValue false and &Find true, so defaults are skipped; no stored row leaves
				// &Find false and lets the default decide.
				Write(writer, "If "+ValuesWORIString+" "+"= &OAVCtlChkValueSelectedCode\r\n\t\t\t\t&CheckValue = True\r\n\t\t\t\t&Find       = Boolean.True\r\n\t\t\tElse\r\n\t\t\t\t&CheckValue = False\r\n\t\t\t\t&Find       = Boolean.True\r\n\t\t\tEndIf\r\n\t\tWhen None\r\n\t\t\t&Find = Boolean.False\r\n\t\tEndFor\r\n\tEndIf\r\n\tIf &Find = Boolean.False .AND. &OAVAttributeControlType = ControlType.CheckBox .AND. &OAVAttributeReferentialIntegrity\r\n\t\tFor Each\r\n\t\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 3, 0)+"\r\n");
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId",ValuesWRIAttributes)+" "+"= &OAVAttributeId\r\n\t\t\tWhere "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValueCode",ValuesWRIAttributes)+" "+"= &OAVCtlChkValueSelectedCode\r\n");
				}
				else
				{
					Write(writer, "\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVCtlChkValueSelectedCode\r\n");
				}

				Write(writer, "\t\t\t");

				// A plain integrity check box not yet found looks again for the selected code and
				// then for the unselected one, which counts as found but unticked.
				Write(writer, "&CheckValue = True\r\n\t\t\t&Find       = Boolean.True\r\n\t\tWhen None\r\n\t\t\tFor Each\r\n\t\t\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 3, 0)+"\r\n");
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeId",ValuesWRIAttributes)+" "+"= &OAVAttributeId\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValueCode",ValuesWRIAttributes)+" "+"= &OAVCtlChkValueUnselectedCode\r\n");
				}
				else
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVCtlChkValueUnselectedCode\r\n");
				}

				Write(writer, "\t\t\t\t");

				// Defaults apply only when nothing was stored and the record has no saved values.
				// A dynamic checkbox takes the per-value default flag, while a plain checkbox is
				// checked when the attribute default equals the selected code. The flag is read from
				// the allowed values, whichever way the record's values reference them.
				Write(writer, "&CheckValue = False\r\n\t\t\t\t&Find       = Boolean.True\r\n\t\t\tWhen None\r\n\t\t\t\t&CheckValue = False\r\n\t\t\t\t&Find       = Boolean.False\r\n\t\t\tEndFor\r\n\t\tEndFor\r\n\tEndIf\r\n\tIf &Find = Boolean.False .AND. &Default = Boolean.True\r\n\t\tIf &OAVAttributeControlType = ControlType.DynamicCheckBox\r\n\t\t\tFor Each\r\n");
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVCtlChkValueSelectedCode\r\n");
				}
				else
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVCtlChkValueSelectedCode\r\n");
				}

				Write(writer, "\t\t\t\t");

				Write(writer, "&CheckValue = "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueDefault")+"\r\n\t\t\t");

				// 'Check Default' counts this record's stored rows in both the WRI and WORI
				// tables. When none is found &Index stays 0, null(&Index) holds, and &Default
				// turns true, enabling the default branches of 'Return Value' and 'Check Value'.
				Write(writer, "When None\r\n\t\t\t\t&CheckValue = False\r\n\t\t\tEndFor\r\n\t\tElse\r\n\t\t\tIf &OAVAttributeValueDefault = &OAVCtlChkValueSelectedCode\r\n\t\t\t\t&CheckValue = True\r\n\t\t\tElse\r\n\t\t\t\t&CheckValue = False\r\n\t\t\tEndIf\r\n\t\tEndIf\r\n\tEndIf\r\nEndSub // Check Value\r\n\r\nSub 'Check Default'\r\n\t&Index = 0\r\n\tFor Each\r\n\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 2, 0)+"\r\n");
				if(myInstance.AttributeReferenceAsSubtype)
				{
					Write(writer, "\t\t");

					Write(writer, "Defined By "+GlobalOAVConfig.Config.SystemSubtypeAttribute("OAVAttributeValueCode",ValuesWRIAttributes)+"\r\n");
				}
				else
				{
					Write(writer, "\t\t");

					Write(writer, "Defined By "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+"\r\n");
				}

				Write(writer, "\t\t");

				// 'BlobView' cuts the path after each backslash StrSearch finds until none
				// remains, then links to what is left, so dir\sub\file.txt becomes sub\file.txt
				// and then file.txt. 'Keep Values' and 'Check Values' share one routine; errors
				// count toward &Errors only when checking, and read-only lines get no entry.
				Write(writer, "&Index += 1\r\n\tEndFor\r\n\tFor Each\r\n\t\t"+GlobalOAV.WhereTrnKeysAsVariables(Values, 2, 0)+"\r\n\t\t"+"Defined By "+ValuesWORIString+"\r\n\t\t"+"&Index += 1\r\n\tEndFor\r\n\tIf null(&Index )\r\n\t\t&Default = Boolean.True\r\n\tElse\r\n\t\t&Default = Boolean.False\r\n\tEndIf\r\nEndSub\r\n\r\nEvent 'BlobView'\r\n\t&Path  = &OAVCtlEdtBlob\r\n\t&Index = 1\r\n\tDo While &Index > 0\r\n\t\t&Index = StrSearch(&Path,\"\\\")\r\n\t\tIf &Index > 0\r\n\t\t\t&Index += 1\r\n\t\t\t&Path   = substr(&Path ,&Index ,500)\r\n\t\tEndIf\r\n\tEndDo\r\n\tLink(&Path)\r\nEndEvent\r\n\r\nSub 'Keep Values'\r\n\t&CheckValues = Boolean.False\r\n\tDo 'Keep & Check Values'\r\nEndSub \r\n\r\nSub 'Check Values'\r\n\t&CheckValues = Boolean.True\r\n\tDo 'Keep & Check Values'\r\nEndSub\r\n\r\nSub 'Keep & Check Values'\r\n\t&OAVEditorValues = New OAVEditorValues()\r\n\t&Errors = Boolean.False\r\n\tFor Each Line In subOAVAttributes\r\n\t\tIf NOT (&IsReadOnly = Boolean.True)\r\n\t\t\t&OAVEditorValue = New OAVEditorValues.Value()\t\t\r\n");
				if(p.HasDefinitionId)
				{
					Write(writer, "\t\t\t");

					Write(writer, "&OAVEditorValue.Id = &"+DefinitionId+"\r\n");
				}

				Write(writer, "\t\t\t");

				// For each editable line the definition row is found again with the load's key and
				// class filters, narrowed to the line's id or attribute id, so the required, range
				// and validation names read that row's settings.
				Write(writer, "&OAVEditorValue.OAVAttributeId = &OAVAttributeId\r\n\t\t\t&Error = Boolean.False\r\n\t\t\t&OAVAttributeErrorMessage = \"\"\r\n\t\t\tFor Each Order "+AttributesString+(HasClasses ? " "+DefinitionClass : "")+" "+(p.HasDefinitionId ? DefinitionId : AttOAVAttributeId)+"\r\n\t\t\t\t"+TrnKeysConditions+"\r\n");
				if(HasClasses)
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+DefinitionClass+" "+"= &"+DefinitionClass+"\r\n");
				}
				if(p.HasDefinitionId)
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+DefinitionId+" "+"= &"+DefinitionId+"\r\n");
				}
				else
				{
					Write(writer, "\t\t\t\t");

					Write(writer, "Where "+AttOAVAttributeId+" "+"= &OAVAttributeId\r\n");
				}

				Write(writer, "\t\t\t\t");

				// Each control type copies its value into the entry and flags the required literal
				// when empty. Character and numeric edit boxes read their control through the Get
				// Edit subroutines, and dates are stored as text with DToC.
				Write(writer, "Do Case\r\n\t\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicComboBox\r\n\t\t\t\t\t\t&OAVEditorValue.OAVAttributeValueCode = &OAVCtlCmbValueCode\r\n\t\t\t\t\t\tIf null(&OAVCtlCmbValueCode) .AND. "+DefinitionRequired+" \r\n\t\t\t        \t\t");

				Write(writer, "&Error = Boolean.True\r\n\t\t\t        \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorRequiredMessage")+"\"\r\n\t\t\t\t\t\tEndIf\r\n\t\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicRadioButton\r\n\t\t\t\t\t\t&OAVEditorValue.OAVAttributeValueCode = &OAVCtlRadValueCode\r\n\t\t\t\t\t\tIf null(&OAVCtlRadValueCode) .AND. "+DefinitionRequired+" \r\n\t\t\t        \t\t");

				Write(writer, "&Error = Boolean.True\r\n\t\t\t        \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorRequiredMessage")+"\"\r\n\t\t\t\t\t\tEndIf\r\n\t\t\t\t   Case &OAVAttributeControlType = ControlType.EditBox\r\n\t\t\t\t\t\tDo Case\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Character\r\n\t\t\t\t\t\t\t\tDo 'Get Edit Character Value Code'\r\n\t\t\t\t\t\t\t\t&OAVEditorValue.OAVAttributeValueCode = &OAVAttributeValueCode\r\n\t\t\t\t\t\t\t\tIf null(&OAVAttributeValueCode) .AND. "+DefinitionRequired+" \r\n\t\t\t                \t\t");

				// Integrity is checked against the attribute's allowed values, for non-empty
				// character codes and for numeric codes; a code that is not listed gets the
				// integrity literal.
				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorRequiredMessage")+"\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t\t\tIf &Error = Boolean.False .AND. &OAVAttributeReferentialIntegrity\r\n\t\t\t\t\t\t\t\t\tIf .NOT. null(&OAVAttributeValueCode)\r\n\t\t\t                \t\t\tFor Each\r\n\t\t\t                \t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t                \t\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVAttributeValueCode\r\n\t\t\t                \t\t\tWhen None\r\n\t\t\t                \t\t\t\t&Error = Boolean.True\r\n\t\t\t                \t\t\t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorIntegrityMessage")+"\"\r\n\t\t\t                \t\t\tEndFor\r\n\t\t\t                \t\tEndIf\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t\t\tIf &Error = Boolean.False .AND. \r\n\t\t\t\t\t\t\t\t   (((.NOT. null("+AttOAVAttributeDataFrom+")) .AND. &OAVAttributeValueCode < "+AttOAVAttributeDataFrom+") .OR.\r\n\t\t\t\t\t\t\t\t\t((.NOT. null("+AttOAVAttributeDataTo+")) .AND. &OAVAttributeValueCode > "+AttOAVAttributeDataTo+"))\r\n\t\t\t                \t\t");

				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorValueRangeMessage")+"\" + \" (\" + Trim("+AttOAVAttributeDataFrom+") + \" - \" + Trim("+AttOAVAttributeDataTo+") + \")\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Date\r\n\t\t\t\t\t\t\t\t&OAVEditorValue.OAVAttributeValueCode = DToC(&OAVCtlEdtDte)\r\n\t\t\t\t\t\t\t\tIf null(&OAVCtlEdtDte) .AND. "+DefinitionRequired+" \r\n\t\t\t                \t\t");

				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorRequiredMessage")+"\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t\t\t&OAVAttributeDateDataFrom = CToD("+AttOAVAttributeDataFrom+")\r\n\t\t\t\t\t\t\t\t&OAVAttributeDateDataTo   = CToD("+AttOAVAttributeDataTo+")\r\n\t\t\t\t\t\t\t\tIf &Error = Boolean.False .AND. \r\n\t\t\t\t\t\t\t\t   (((.NOT. null(&OAVAttributeDateDataFrom)) .AND. &OAVCtlEdtDte < CToD("+AttOAVAttributeDataFrom+")) .OR.\r\n\t\t\t\t\t\t\t\t\t((.NOT. null(&OAVAttributeDateDataTo)) .AND. &OAVCtlEdtDte > CToD("+AttOAVAttributeDataTo+")))\r\n\t\t\t                \t\t");

				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorValueRangeMessage")+"\" + \" (\" + Trim("+AttOAVAttributeDataFrom+") + \" - \" + Trim("+AttOAVAttributeDataTo+") + \")\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Memo\r\n\t\t\t\t\t\t\t\t&OAVEditorValue.OAVAttributeValueMemo = &OAVCtlEdtMem\r\n\t\t\t\t\t\t\t\tIf null(&OAVCtlEdtMem) .AND. "+DefinitionRequired+" \r\n\t\t\t                \t\t");

				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorRequiredMessage")+"\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Numeric\r\n\t\t\t\t\t\t\t\tDo 'Get Edit Numeric Value Code'\r\n\t\t\t\t\t\t\t\t&OAVEditorValue.OAVAttributeValueCode = &OAVAttributeValueCode\r\n\t\t\t\t\t\t\t\tIf null(&OAVAttributeValueCode) .AND. "+DefinitionRequired+" \r\n\t\t\t                \t\t");

				// Ranges apply only to bounds that are set: characters compare as text, dates
				// after CToD and numbers after Val. So From 1 and To 10 reject 12, giving the
				// range literal followed by (1 - 10).
				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorRequiredMessage")+"\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t\t\tIf &Error = Boolean.False .AND. &OAVAttributeReferentialIntegrity\r\n\t\t\t                \t\tFor Each\r\n\t\t\t                \t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\t                \t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeValueCode")+" "+"= &OAVAttributeValueCode\r\n\t\t\t                \t\tWhen None\r\n\t\t\t                \t\t\t&Error = Boolean.True\r\n\t\t\t                \t\t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorIntegrityMessage")+"\"\r\n\t\t\t                \t\tEndFor\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\t\t\t&OAVAttributeNumericDataFrom = Val("+AttOAVAttributeDataFrom+")\r\n\t\t\t\t\t\t\t\t&OAVAttributeNumericDataTo   = Val("+AttOAVAttributeDataTo+")\r\n\t\t\t\t\t\t\t\tIf &Error = Boolean.False .AND. \r\n\t\t\t\t\t\t\t\t   (((.NOT. null(&OAVAttributeNumericDataFrom)) .AND. Val(&OAVAttributeValueCode) < Val("+AttOAVAttributeDataFrom+")) .OR.\r\n\t\t\t\t\t\t\t\t\t((.NOT. null(&OAVAttributeNumericDataTo)) .AND. Val(&OAVAttributeValueCode) > Val("+AttOAVAttributeDataTo+")))\r\n\t\t\t                \t\t");

				// A definition validation id takes precedence over the attribute's. The chosen
				// program is called dynamically with the attribute id, the value code and a result
				// whose Ok and ErrorMessage decide the error.
				Write(writer, "&Error = Boolean.True\r\n\t\t\t                \t\t&OAVAttributeErrorMessage = \""+GlobalOAVConfig.Config.Literal("EditorValueRangeMessage")+"\" + \" (\" + Trim("+AttOAVAttributeDataFrom+") + \" - \" + Trim("+AttOAVAttributeDataTo+") + \")\"\r\n\t\t\t\t\t\t\t\tEndIf\r\n\t\t\t\t\t\tEndCase\r\n\t\t\t\tEndCase\r\n\t\t\t\tIf &Error = Boolean.False .AND. ((.NOT. null("+DefinitionValidationId+")) .OR. (.NOT. null("+AttOAVAttributeValidationId+")))\r\n\t\t\t\t\tIf (.NOT. null("+DefinitionValidationId+"))\r\n\t\t\t\t\t&DynamicCallReferenceName = "+DefinitionValidationURL+"\r\n\t\t\t\t");

				Write(writer, "Else\r\n\t\t\t\t\t&DynamicCallReferenceName = "+AttOAVAttributeValidationURL+"\r\n\t\t\t\t");

				// Entries become XML and go to PPEXE_AcSUV02 with &Pgmname and EditorValues, the
				// pair the load reads back through PPEXE_DeSUV02. 'Get Edit Character Value Code'
				// picks its control from the attribute's stored picture and length, using the
				// load's lengths and @! split, so it reads the control the load filled.
				Write(writer, "EndIf\r\n\t\t\t\tcall(&DynamicCallReferenceName ,&OAVAttributeId ,&OAVEditorValue.OAVAttributeValueCode ,&OAVValidationResult)\r\n\t\t\t\t\tIf &OAVValidationResult.Ok = Boolean.False\r\n\t\t\t\t\t\t&Error = Boolean.True\r\n\t\t\t\t\t\t&OAVAttributeErrorMessage = &OAVValidationResult.ErrorMessage\r\n\t\t\t\t\tEndIf\r\n\t\t\t\tEndIf\r\n\t\t\t\t&OAVEditorValue.ErrorMessage = &OAVAttributeErrorMessage\r\n\t\t\t\t&OAVEditorValues.Add(&OAVEditorValue)\r\n\t\t\t\tIf &Error = Boolean.True\r\n\t\t\t\t\tIf &CheckValues = Boolean.True\r\n\t\t\t\t\t\t&Errors = Boolean.True\r\n\t\t\t\t\tElse\r\n\t\t\t\t\t\t&OAVEditorValue.ErrorMessage = \"\"\r\n\t\t\t\t\tEndif\r\n\t\t\t\tEndIf\r\n\t\t\tEndFor\r\n\t\tEndIf\r\n\tEndFor\r\n\t&OAVEditorValuesString = &OAVEditorValues.ToXml()\r\n\tPPEXE_AcSUV02.Call(&Pgmname ,\"EditorValues\" ,&OAVEditorValuesString)\r\nEndSub\r\n\r\nSub 'Get Edit Character Value Code'\r\n\tFor Each\r\n\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\tIf "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributePicture")+" "+"= '@!'\r\n\t\t\tDo Case\r\n");
				StringLength = StringLengthSaveWindow.Split(';');
				foreach(string sLength in StringLength)
				{
					if(sLength != StringLengthSave)
					{
						Write(writer, "\t\t\t   ");

						Write(writer, "Case "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataLength")+" "+"<= "+sLength+"\r\n");
					}
					else
					{
						Write(writer, "\t\t\t");

						Write(writer, "Otherwise \r\n");
					}

					Write(writer, "\t\t\t        ");

					Write(writer, "&OAVAttributeValueCode = &OAVCtlEdtChrUpp"+sLength+"\r\n");
				}

				Write(writer, "\t\t\t");

				Write(writer, "EndCase\r\n\t\tElse\r\n\t\t\tDo Case\r\n");
				StringLength = StringLengthSaveWindow.Split(';');
				foreach(string sLength in StringLength)
				{
					if(sLength != StringLengthSave)
					{
						Write(writer, "\t\t\t   ");

						Write(writer, "Case "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataLength")+" "+"<= "+sLength+"\r\n");
					}
					else
					{
						Write(writer, "\t\t\t");

						Write(writer, "Otherwise \r\n");
					}

					Write(writer, "\t\t\t        ");

					Write(writer, "&OAVAttributeValueCode = &OAVCtlEdtChrLow"+sLength+"\r\n");
				}

				Write(writer, "\t\t\t");

				Write(writer, "EndCase\r\n\t\tEndIf\r\n\tEndFor\r\nEndSub\r\n\r\nSub 'Get Edit Numeric Value Code'\r\n\tFor Each\r\n\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\tDo Case\r\n");
				// This list is rebuilt in the same DecimalLengthAscending order as the load, so a
				// given length and decimals reach the same OAVCtlEdtNum suffix; the value is read
				// back as text with ToString.
				Numerics = NumericLengths.DecimalLengthAscending();
				foreach(NumericLength myNumericLength in Numerics)
				{
					if(myNumericLength != Numerics[Numerics.Count-1])
					{
						Write(writer, "\t\t   ");

						Write(writer, "Case "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataLength")+" "+"<= "+myNumericLength.Length+" "+".AND.\r\n\t\t        "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeDataDecimals")+" "+"<= "+myNumericLength.Decimal+"\r\n");
					}
					else
					{
						Write(writer, "\t\t");

						Write(writer, "Otherwise\r\n");
					}

					Write(writer, "\t\t        ");

					Write(writer, "&OAVAttributeValueCode = &OAVCtlEdtNum"+myNumericLength.Suffix+".ToString()\r\n");
				}

				Write(writer, "\t\t");

				// 'Save Values' calls DeleteAttributesValues before any add, then adds each line
				// through AddAttributeValue when integrity is on, and otherwise through
				// AddAttributeString, Memo or Blob. Dynamic check boxes add only ticked codes,
				// while a plain check box adds its selected or unselected code. Each call also
				// carries &DefinitionId when ids exist, plus the definition attributes as
				// variables.
				Write(writer, "EndCase\r\n\tEndFor\r\nEndSub\r\n\r\nSub 'Save Values'\r\n\tcall("+ObjectNames.ProcedureFullName(myInstance.Values.DeleteAttributesValues)+" "+","+ValuesKeysVariables+" "+")\r\n\tFor Each Line In subOAVAttributes\r\n\t\t&Error = Boolean.False\r\n\t\tFor Each\r\n\t\t\tWhere "+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+"= &OAVAttributeId\r\n\t\t\tDo Case\r\n\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicCheckBox\r\n\t\t\t        For Each Line In subOAVCheck\r\n\t\t\t           If &OAVCtlChk \r\n\t\t\t              If &OAVAttributeReferentialIntegrity\r\n\t\t\t                 call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeValue)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlChkValueSelectedCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t              Else\r\n\t\t\t                 call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeString)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlChkValueSelectedCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t              EndIf\r\n\t\t\t           EndIf\r\n\t\t\t        EndFor\r\n\t\t\t   Case &OAVAttributeControlType = ControlType.CheckBox\r\n\t\t\t        For Each Line In subOAVCheck\r\n\t\t\t           If &OAVCtlChk \r\n\t\t\t              If &OAVAttributeReferentialIntegrity\r\n\t\t\t                 call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeValue)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlChkValueSelectedCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t              Else\r\n\t\t\t                 call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeString)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlChkValueSelectedCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t              EndIf\r\n\t\t\t           Else\r\n\t\t\t              If &OAVAttributeReferentialIntegrity\r\n\t\t\t                 call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeValue)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlChkValueUnselectedCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t              Else\r\n\t\t\t                 call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeString)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlChkValueUnselectedCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t              EndIf\r\n\t\t\t           EndIf\r\n\t\t\t        EndFor\r\n\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicComboBox   \r\n\t\t\t        If &OAVAttributeReferentialIntegrity \r\n\t\t\t           call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeValue)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlCmbValueCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t        Else\r\n\t\t\t           call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeString)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlCmbValueCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t        EndIf\r\n\t\t\t   Case &OAVAttributeControlType = ControlType.DynamicRadioButton\r\n\t\t\t        If &OAVAttributeReferentialIntegrity\r\n\t\t\t           call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeValue)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlRadValueCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t        Else\r\n\t\t\t           call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeString)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVCtlRadValueCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t        EndIf\r\n\t\t\t   Case &OAVAttributeControlType = ControlType.EditBox\r\n\t\t\t        Do Case\r\n\t\t\t           Case &OAVAttributeDataType = DataType.Character\r\n\t\t\t                Do 'Get Edit Character Value Code'\r\n\t\t\t           Case &OAVAttributeDataType = DataType.Date\r\n\t\t\t                &OAVAttributeValueCode = &OAVCtlEdtDte.ToString()\r\n\t\t\t           Case &OAVAttributeDataType = DataType.Memo\r\n\t\t\t                &OAVAttributeValueMemo = &OAVCtlEdtMem\r\n\t\t\t           Case &OAVAttributeDataType = DataType.Blob\r\n\t\t\t                &OAVAttributeValueBlob = &OAVCtlEdtBlob\r\n\t\t\t           Case &OAVAttributeDataType = DataType.Numeric\r\n\t\t\t                Do 'Get Edit Numeric Value Code'\r\n\t\t\t        EndCase\r\n\t\t\t        If &OAVAttributeReferentialIntegrity\r\n\t\t\t\t\t\tcall("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeValue)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVAttributeValueCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t        Else\r\n\t\t\t\t\t\tDo Case\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Memo\r\n\t\t\t\t\t\t        call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeMemo)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVAttributeValueMemo "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t\t\t\t   Case &OAVAttributeDataType = DataType.Blob\r\n\t\t\t\t\t\t        call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeBlob)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVAttributeValueBlob "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t\t\t\tOtherwise\r\n\t\t\t\t\t\t        call("+ObjectNames.ProcedureFullName(myInstance.Values.AddAttributeString)+" "+","+ValuesKeysVariables+(p.HasDefinitionId ? " ,&"+DefinitionId+"" :"")+" "+","+GlobalOAVConfig.Config.SystemAttribute("OAVAttributeId")+" "+",&OAVAttributeValueCode "+GlobalOAV.ParmDefinitionAttributesAsVariables(myInstance.Definition)+")\r\n\t\t\t\t\t\tEndCase\r\n\t\t\t        EndIf\r\n\t\t\tEndCase\r\n\t\tEndFor\r\n\tEndFor\r\nEndSub\r\n\r\n");

			// The CDATA section ends here, so any earlier generated text containing ]]> would
			// close it too soon and leave the rest to be parsed as XML markup.
			Write(writer, "]]>\r\n");

			#endregion Application transaction code ends here

			Write(writer, "\t</Source>\r\n</Part>\r\n");
		}

		public virtual void DisposeDomain()
		{
		}

		/// <summary>
		/// Registers one spec per key read by the Object, Part, Instance and Element properties,
		/// each with the type that property casts to.
		/// </summary>
		private static Artech.Helper.PropertyTable CreatePropertiesTable()
		{
			Artech.Helper.PropertyTable Table;
			Artech.Helper.PropertySpec Spec;
			Table = new Artech.Helper.PropertyTable();

			Spec = new Artech.Helper.PropertySpec("Object", typeof(Artech.Architecture.Common.Objects.KBObject), "", "");
			Table.Properties.Add(Spec);

			Spec = new Artech.Helper.PropertySpec("Part", typeof(Artech.Architecture.Common.Objects.KBObjectPart), "", "");
			Table.Properties.Add(Spec);

			Spec = new Artech.Helper.PropertySpec("Instance", typeof(Artech.Packages.Patterns.Objects.PatternInstance), "", "");
			Table.Properties.Add(Spec);

			Spec = new Artech.Helper.PropertySpec("Element", typeof(Artech.Packages.Patterns.Objects.PatternInstanceElement), "", "");
			Table.Properties.Add(Spec);

			return Table;
		}
	}
}
