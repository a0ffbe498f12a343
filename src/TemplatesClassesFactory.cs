/*
 * Creates template objects by exact, case-sensitive name match, returning a new instance on each
 * call and null for any unknown name, so callers must check the result. The private constructor
 * keeps the class static-only.
 */
using System;

namespace Artech.TemplateEngine
{
	/// <summary>
	/// Temporal Class to create instances of UserDefinedTemplate
	/// </summary>
	[System.Serializable()]
	public class TemplatesClassesFactory
	{
		private TemplatesClassesFactory()
		{
		}

		public static Template GetTemplateInstance(string templateName)
		{
			if (templateName == "ValuesEditorWebPanelEvents") {
				return new ValuesEditorWebPanelEvents();
			}
			else
			if (templateName == "RecentLinkBlock") {
				return new RecentLinkBlock();
			}
			else
			if (templateName == "ReferenceBlock") {
				return new ReferenceBlock();
			}
			else
			if (templateName == "DefinitionFindTrnKeysBlock") {
				return new DefinitionFindTrnKeysBlock();
			}
		    else return null;
		}
	}
}
