/*
 * Emits a GX code fragment that fills variables with the primary key values of a values editor's
 * definition transaction. RenderCode loads the PXOAV instance from Instance, refreshes the shared
 * GlobalOAVConfig and GlobalConfigGeneral from the model's settings, finds the XML node at
 * Element's internal path and wraps both in DktOAVParameters, whose flags choose the output. When
 * the definition keys are not all among the editor keys, it writes a For Each over the editor keys
 * that copies each missing key. When they match only through a subtype group, it writes direct
 * variable assignments instead. Instance and Element must be set first, and without a definition
 * transaction nothing is written.
 */
using System;
using System.IO;
using System.Xml;
using Artech.Helper;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using PuntoExe.Patterns.PXOAV;
using PuntoExe.Patterns.PXOAV.Helpers;
using PuntoExe.Patterns.PXTools.Helper;
using Artech.Packages.Patterns.Objects;

namespace Artech.TemplateEngine
{
	[System.Serializable()]
	public class DefinitionFindTrnKeysBlock : Template, ITemplateInterface, ITemplateInfoInterface
	{
		/// <summary>
		/// These four settings are static, so the instance properties below read and write one
		/// value shared by every DefinitionFindTrnKeysBlock.
		/// </summary>
		private static string myDirectoryName = @"P:\Patterns\PuntoExe\5.0\for XTilo\DktCompiler\PXOAV\";
		public static string myLanguageString = "C#";
		public static string myDescription = "Selection Web Form";
		public static string myTargetLanguage = "GX";

 		public DefinitionFindTrnKeysBlock() 
 		{}

		public virtual string DirectoryName {
			get {
				return myDirectoryName;
			}
			set {
				myDirectoryName = value;
			}
		}

		public virtual string LanguageString {
			get {
				return myLanguageString;
			}
			set {
				myLanguageString = value;
			}
		}

		public virtual string Description {
			get {
				return myDescription;
			}
			set {
				myDescription = value;
			}
		}

		public virtual string TargetLanguage {
			get {
				return myTargetLanguage;
			}
			set {
				myTargetLanguage = value;
			}
		}

		/// <summary>
		/// Each instance gets its own table with Instance and Element entries, and the typed
		/// properties cast the values stored under those keys.
		/// </summary>
		protected PropertyTable m_Properties = CreatePropertiesTable();

		public virtual PropertyTable PropertiesObject {
			get {
				return m_Properties;
			}
			set {
				m_Properties = value;
			}
		}

		#region Properties

		[System.ComponentModel.Description("")]
		public virtual PatternInstance Instance
		{
			get 
			{
				return (PatternInstance)m_Properties["Instance"];
			}
			set 
			{
				m_Properties["Instance"] = value;
			}
		}

		[System.ComponentModel.Description("")]
		public virtual PatternInstanceElement Element
		{
			get 
			{
				return (PatternInstanceElement)m_Properties["Element"];
			}
			set 
			{
				m_Properties["Element"] = value;
			}
		}

		#endregion

		/// <summary>
		/// Instantiate a new PropertyTable for this Template
		/// </summary>
		public virtual void CreateEmptyPropertiesTable()
		{
			m_Properties = CreatePropertiesTable();
		}
		
		public virtual void RenderCode (TextWriter writer)
		{
            // Instance is dereferenced here and again for its model and pattern part, so it must
            // be set before RenderCode.
            PXOAVInstance oavInstance = PXOAVInstance.Load(Instance);
            PXOAVSettings pxoavSettings = PXOAVSettings.Get(Instance.Model);

            // Both configurations are static and shared; they are loaded before
            // GlobalOAVConfig.Config is read below, and GlobalConfigGeneral is also read later by
            // ReferenceBlock.
            GlobalOAVConfig.FromXml(pxoavSettings);
            GlobalConfigGeneral.FromXml(pxoavSettings.ToXmlDocument());

            XmlDocument xmlDoc = Instance.PatternPart.ToXmlDocument();
			// Element.InternalPath is evaluated as an XPath against the pattern part's XML, and
			// the matched node, which may be null, feeds DktOAVParameters.
			XmlNode     node   = xmlDoc.SelectSingleNode(Element.InternalPath);

            DktOAVParameters parameters = new DktOAVParameters(oavInstance, node);
            
            ObjectVariables vars = Variables.StandardVariables();

            // A missing definition leaves trnDef null, which skips all output below.
            Transaction trnDef = (oavInstance.Definition != null) ? oavInstance.Definition.ParentTransaction : null;
            Transaction trnEdt = oavInstance.Values.ParentTransaction;
			string      edtNam = ObjectNames.EditorName(oavInstance.Values.Editor);
			string      gx_Pfx = edtNam + "_";
			string      edtDsc = GlobalOAVConfig.Config.Literal("EditorDescription",trnEdt.Description);
            string      edtKys;
            if (trnDef != null) 
                 edtKys = GlobalOAV.AttributesString(trnDef.Structure.Root.PrimaryKey);
            else edtKys = GlobalOAVConfig.Config.SystemAttribute("SystemObjectName");

            if (trnDef != null) {
                
                // For Each 

                if (!parameters.DefinitionKeysContainedInValuesKeys) {

                    // Definition keys not all covered by the editor keys must be fetched, so the
                    // For Each selects the editor row by the condition that
                    // GlobalOAV.WhereTrnKeysAsVariables builds from the editor transaction and
                    // assigns the missing keys inside the loop.
                    Write(writer, "	");
                    Write(writer, "For Each\r\n		" + GlobalOAV.WhereTrnKeysAsVariables(trnEdt, 2));
                    Write(writer, "\r\n");
                    foreach (TransactionAttribute trnDefKey in trnDef.Structure.Root.PrimaryKey) {

                        // Without a subtype group the definition key is the same attribute in the
                        // editor, and keys already in the editor's primary key are skipped because
                        // the where condition already fixes them; with definition keys A, B and
                        // editor keys A, C only &B = B is written.
                        if (!parameters.HasSubtypeGroup) {
                            if (!trnEdt.Structure.Root.PrimaryKey.Contains(trnDefKey)) {
                                Write(writer, "		");
                                Write(writer, "&" + trnDefKey.Name + " = " + trnDefKey.Name);
                                Write(writer, "\r\n");
                            }
                        }
                        else {

                            // With a subtype group the editor attribute is the group's subtype
                            // whose supertype name equals the definition key; supertype DefId
                            // mapped to subtype EdtDefId writes &DefId = EdtDefId unless EdtDefId
                            // is an editor key.
                            TransactionAttribute trnEdtKey = null;
                            foreach (GroupMember gm in parameters.GxSubtypeGroup.GroupStructure.PrimaryKey) {
                                if (gm.Supertype.Name == trnDefKey.Name) {
                                    trnEdtKey = new TransactionAttribute(trnEdt.Structure, gm.Subtype);
                                    break;
                                }
                            }
                            // A key with no matching group member aborts rendering with an
                            // exception, and any text already written to writer stays.
                            if (trnEdtKey == null) throw new ApplicationException("Subtype \"" + parameters.GxSubtypeGroup.Name + "\" is not compatible with Definition Transaction Primary Key Supertypes Attributes.");
                            
                            if (!trnEdt.Structure.Root.PrimaryKey.Contains(trnEdtKey)) {
                                Write(writer,"		");
                                Write(writer,"&" + trnDefKey.Name + " = " + trnEdtKey.Name);
                                Write(writer,"\r\n");
                            }
                       
                        }
                    }
                    Write(writer, "	");
                    Write(writer, "EndFor\r\n");
                
                }
                else

                    // For Each as Subtype

                    if (parameters.DefinitionKeysContainedInValuesKeysAsSubtypes) {

                        // Keys reachable as subtypes need no database read, because each
                        // definition key variable is copied from the editor's subtype variable; if
                        // the keys are contained but not as subtypes, nothing is written.
                        foreach (TransactionAttribute trnDefKey in trnDef.Structure.Root.PrimaryKey) {

                            TransactionAttribute trnEdtKey = null;
                            foreach (GroupMember gm in parameters.GxSubtypeGroup.GroupStructure.PrimaryKey) {
                                if (gm.Supertype.Name == trnDefKey.Name) {
                                    trnEdtKey = new TransactionAttribute(trnEdt.Structure, gm.Subtype);
                                    break;
                                }
                            }
                            // Same mapping and failure as in the For Each branch above.
                            if (trnEdtKey == null) throw new ApplicationException("Subtype \"" + parameters.GxSubtypeGroup.Name + "\" is not compatible with Definition Transaction Primary Key Supertypes Attributes.");

                            // Equal names would give a self-assignment, so only renamed keys are
                            // written, for example &DefId = &EdtDefId.
                            if (trnEdtKey.Name != trnDefKey.Name) {
                                Write(writer, "	");
                                Write(writer, "&" + trnDefKey.Name + " = &" + trnEdtKey.Name);
                                Write(writer, "\r\n");
                            }

                        }

                    }
                 
            }

        }

		public virtual void DisposeDomain ()
		{
		}

		#region Properties and XML structure implementation
		/// <summary>
		/// Registers the two property specs whose names must match the keys that Instance and
		/// Element read.
		/// </summary>
		private static PropertyTable CreatePropertiesTable()
		{
			PropertyTable pt = new PropertyTable();

			PropertySpec ps;
			ps = new PropertySpec("Instance",typeof(PatternInstance),"","");
			pt.Properties.Add(ps);
			ps = new PropertySpec("Element",typeof(PatternInstanceElement),"","");
			pt.Properties.Add(ps);
			
			return pt;
		}

		#endregion
	}
}
