/*
 * Writes a GX block comment at the top of generated code that names the pattern instance and the
 * generation time. It runs only when the template setting GenerateInstanceReference in the shared
 * GlobalConfigGeneral reads true in any letter case, and otherwise writes nothing. In this
 * document that configuration is filled by DefinitionFindTrnKeysBlock.RenderCode.
 */
using System;
using System.IO;
using Artech.Helper;
using Artech.Packages.Patterns.Objects;
using PuntoExe.Patterns.PXTools.Helper;

namespace Artech.TemplateEngine
{
	[System.Serializable()]
	public class ReferenceBlock : Template, ITemplateInterface, ITemplateInfoInterface
	{
		private static string myDirectoryName = @"P:\Patterns\PuntoExe\5.0\for XTilo\DktCompiler\PXOAV\";
		public static string myLanguageString = "C#";
		public static string myDescription = "Security Block for Objects";
		public static string myTargetLanguage = "GX";

 		public ReferenceBlock() 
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
		public virtual PatternInstance PatternInstance
		{
			get 
			{
				return (PatternInstance)m_Properties["PatternInstance"];
			}
			set 
			{
				m_Properties["PatternInstance"] = value;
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
            // ToLower makes the check case-insensitive, so True and TRUE also enable the header.
            if (GlobalConfigGeneral.Config.Template("GenerateInstanceReference").ToLower() == "true")
            {
                // DateTime.Now.ToString uses the current culture, so the timestamp format depends
                // on the machine and the header differs on every run.
                string dateTime = DateTime.Now.ToString();
                // A null PatternInstance leaves the Instance line with an empty name instead of
                // failing.
                string instanceName = (PatternInstance != null) ? PatternInstance.Name : "";

                Write(writer, "	");
                // The verbatim strings carry their own line breaks and tabs, which set the layout
                // of the comment lines.
                Write(writer, @"/*
		Instance....: " + instanceName + @"
		" );
                Write(writer, @"Generated on: " + dateTime + @"
		");
                Write(writer, @"Pattern.....: PX Work With
		By..........: PXTools (Sample Pattern Consultants)
		Reference...: www.pattern-vendor.example
	*/
");
            }
        }

		public virtual void DisposeDomain ()
		{
		}

		#region Properties and XML structure implementation
		private static PropertyTable CreatePropertiesTable()
		{
			PropertyTable pt = new PropertyTable();

			PropertySpec ps;
			ps = new PropertySpec("PatternInstance",typeof(PatternInstance),"","");
			pt.Properties.Add(ps);
			
			return pt;
		}

		#endregion
	}
}
