/*
 * Writes the GX calls that switch back-link history and back-link view on or off for a generated
 * object, then optionally a call that resets the history. The three settings come from attributes
 * of Node, while ObjType and Node's type attribute decide whether the object is treated as a
 * popup. Web panels, Pda objects and objects of type Popup always reset, never record history, and
 * wrap the reset call in an If that checks the Self variable. Node and ObjType must be set before
 * RenderCode.
 */
using System;
using System.Xml;
using System.IO;
using Artech.Helper;
using PuntoExe.Patterns.PXOAV;
using PuntoExe.Patterns.PXOAV.Helpers;
using PuntoExe.Patterns.PXTools.Helper;

namespace Artech.TemplateEngine
{
	[System.Serializable()]
	public class RecentLinkBlock : Template, ITemplateInterface, ITemplateInfoInterface
	{
        /// <summary>
        /// Static and shared by every RecentLinkBlock, like the other three settings.
        /// </summary>
        private static string myDirectoryName = @"P:\Patterns\PuntoExe\5.0\for XTilo\DktCompiler\PXOAV\";
        public static string myLanguageString = "C#";
        public static string myDescription = "Security Block for Objects";
        public static string myTargetLanguage = "GX";

 		public RecentLinkBlock() 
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
        public virtual XmlNode Node
        {
            get
            {
                return (XmlNode)m_Properties["Node"];
            }
            set
            {
                m_Properties["Node"] = value;
            }
        }

        [System.ComponentModel.Description("")]
        public virtual Global.ObjType ObjType
        {
            get
            {
                return (Global.ObjType)m_Properties["ObjType"];
            }
            set
            {
                m_Properties["ObjType"] = value;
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
            // True unless the backLink attribute is exactly "Disabled"; the comparison is
            // case-sensitive, unlike the two flags below.
            bool enableBackLink = Global.AttributeValue(Node,"backLink")!="Disabled";
            bool backLinkReset = Global.AttributeValue(Node, "backLinkReset").ToLower() == "true";
            bool backLinkView  = Global.AttributeValue(Node, "backLinkView").ToLower() == "true";

            bool popup = false;
            int indent;
            // showif is true only for objects that are none of WebPanel, Pda or type exactly
            // Popup, and those three cases override the attribute settings below.
            bool showif = (ObjType != Global.ObjType.WebPanel) && (ObjType != Global.ObjType.Pda) && !(Global.AttributeValue(Node,"type")=="Popup");
            if (!showif)
            {
                popup = true;
                backLinkReset = true;
                enableBackLink = false;
            }
            
            Write(writer,@"	
	");
    
            Write(writer,@"// Enable or Disable BackLink History include to MasterPage.
	call(PPEXE_AcHis06 ,!'");

            // Each flag is written as S or N inside the quoted argument, so enabled history yields
            // call(PPEXE_AcHis06 ,!'S' ).
            Write(writer,((enableBackLink)?"S":"N"));

            Write(writer,@"' )
	// Enable or Disable BackLink View to MasterPage.
	call(PPEXE_AcHis05 ,!'");
            
            Write (writer,((backLinkView)?"S":"N"));

            Write(writer,@"' )
");

			// showif is reused as a plain condition, so the reset block is written only when a
			// reset was requested or forced by the popup case.
			showif = backLinkReset;
			if (showif)
			{
                Write(writer, "	");
			    Write(writer, "// Reset BackLink.\r\n");
                // The reset call starts one tab deep and gains a level inside the If, so
                // TextFunctions.Indent nests it under the guard.
                indent = 1;
			
                showif = popup;
                // The guard keeps the reset call from running when the Self variable, named by
                // Variables.ObjectVar, is null.
                if (showif) {
                    Write(writer, "	");
                    Write(writer, "If .NOT. null(");
                    Write(writer, Variables.ObjectVar("Self"));
                    Write(writer, ")\r\n");
                    indent++;
                }
                Write(writer, TextFunctions.Indent("call(PPEXE_AcHis04 ,&PgmName ," + Variables.ObjectVar("Self") + ")", indent));
                Write(writer, "\r\n");
                showif = popup;
                // Closes the If opened above, and because the same popup flag drives both, they
                // always pair.
                if (showif) {
                    Write(writer, "	");
                    Write(writer, "EndIf\r\n");
                    indent++;
                }

            }			
        }

		public virtual void DisposeDomain ()
		{
		}

		#region Properties and XML structure implementation
		/// <summary>
		/// Declares the Node and ObjType entries that the typed properties read by these exact
		/// names.
		/// </summary>
		private static PropertyTable CreatePropertiesTable()
		{
			PropertyTable pt = new PropertyTable();

            PropertySpec ps;
            ps = new PropertySpec("Node",typeof(XmlNode),"","");
            pt.Properties.Add(ps);
            ps = new PropertySpec("ObjType",typeof(Global.ObjType),"","");
            pt.Properties.Add(ps);
			
			return pt;
		}

		#endregion
	}
}
