using System;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXOAV;
using Xunit;

// The templates read the pattern's settings from static configuration, as the host loads them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OAVTemplates.Tests
{
	/// <summary>
	/// Renders a template as the example program joins it, from the sample files or changed copies.
	/// </summary>
	public static class Host
	{
		public const string Editor = "/instance/values/editor";

		public static XmlDocument Sample(string name)
		{
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(AppContext.BaseDirectory, "sample", name));
			return document;
		}

		public static XmlDocument Definition()
		{
			return Sample("definition-instance.xml");
		}

		public static XmlDocument Set(this XmlDocument document, string path, string attribute, string value)
		{
			((XmlElement)document.SelectSingleNode(path)).SetAttribute(attribute, value);
			return document;
		}

		public static XmlDocument Add(this XmlDocument document, string path, string xml)
		{
			XmlDocumentFragment fragment = document.CreateDocumentFragment();
			fragment.InnerXml = xml;
			document.SelectSingleNode(path).AppendChild(fragment);
			return document;
		}

		/// <summary>
		/// The sample knowledge base holding the default settings as its own, changed.
		/// </summary>
		public static XmlDocument KbWithSettings(string section, string name, string value)
		{
			XmlDocument settings = PXOAVSettings.Get(new KBModel()).ToXmlDocument();
			return Sample("kb.xml").Add("/knowledgeBase", "<patternSettings pattern=\"PXOAV\">" + settings.DocumentElement.OuterXml + "</patternSettings>")
				.Set("/knowledgeBase/patternSettings/PXOAVSettings/" + section, name, value);
		}

		public static string Render(string template, XmlDocument instance, XmlDocument kb = null, string objectType = null)
		{
			KBModel model = Example.Program.LoadKnowledgeBase(kb ?? Sample("kb.xml"));
			StringWriter writer = new StringWriter();
			Example.Program.Render(TemplatesClassesFactory.GetTemplateInstance(template), Example.Program.LoadInstance(instance, model), Editor, objectType, writer);
			return writer.ToString().Replace("\r\n", "\n");
		}
	}
}
