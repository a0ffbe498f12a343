/*
 * Runs a named template from the command line. Main looks the template up through the factory and
 * builds a knowledge base model and a pattern instance from two XML files. It hands both to
 * Render, which writes to standard output. LoadInstance needs the model first, because the
 * instance carries it and later lookups of transactions and subtype groups go through it. Render
 * puts the pattern's general settings into static configuration before it sets any property, so
 * each render replaces the settings of the one before.
 */
using System;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Helper;
using Artech.Packages.Patterns.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXOAV;
using PuntoExe.Patterns.PXTools.Helper;

namespace Example
{
	/// <summary>
	/// Does the host's part: loads a knowledge base and a pattern instance from files, asks the
	/// factory for a template, hands it the properties that it declares and renders it.
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			// Fewer than four arguments return 2 before any file is read. The fifth argument, the
			// object type, is optional.
			if (args.Length < 4)
			{
				Console.Error.WriteLine("Usage: Example TEMPLATE KB.xml INSTANCE.xml ELEMENT-XPATH [OBJECT-TYPE]");
				return 2;
			}
			// A name the factory does not know gives null. The program then returns 1 without
			// reading either file.
			Template template = TemplatesClassesFactory.GetTemplateInstance(args[0]);
			if (template == null)
			{
				Console.Error.WriteLine("No template is named \"" + args[0] + "\".");
				return 1;
			}
			try
			{
				// The knowledge base is loaded before the instance, because LoadInstance stores
				// this model on it.
				KBModel model = LoadKnowledgeBase(Load(args[1]));
				// args[3] is an XPath into the instance document. It becomes the element's path
				// and also selects the node handed to XmlNode properties.
				Render(template, LoadInstance(Load(args[2]), model), args[3], (args.Length > 4) ? args[4] : null, Console.Out);
				return 0;
			}
			catch (Exception e)
			{
				// Any failure is reported by its message only and returns 1. This covers a missing
				// file, malformed XML, an unknown transaction or subtype group, a missing setting
				// or a missing object type.
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}

		private static XmlDocument Load(string path)
		{
			XmlDocument document = new XmlDocument();
			document.Load(path);
			return document;
		}

		/// <summary>
		/// Reads transactions with their key attributes, subtype groups and pattern settings.
		/// </summary>
		public static KBModel LoadKnowledgeBase(XmlDocument document)
		{
			KBModel model = new KBModel();
			// Key children become the root level's primary key in document order. A repeated
			// transaction name makes Dictionary.Add throw.
			foreach (XmlElement node in document.DocumentElement.SelectNodes("transaction"))
			{
				Transaction transaction = new Transaction(node.GetAttribute("name"), node.GetAttribute("description"));
				foreach (XmlElement key in node.SelectNodes("key"))
					transaction.Structure.Root.PrimaryKey.Add(new TransactionAttribute(transaction.Structure, new Artech.Genexus.Common.Objects.Attribute(key.GetAttribute("attribute"))));
				model.Transactions.Add(transaction.Name, transaction);
			}
			foreach (XmlElement node in document.DocumentElement.SelectNodes("subtypeGroup"))
			{
				SubtypeGroup group = new SubtypeGroup(node.GetAttribute("name"));
				// Member order is kept, and DktOAVParameters uses the first member whose supertype
				// matches a key.
				foreach (XmlElement member in node.SelectNodes("member"))
					group.GroupStructure.PrimaryKey.Add(new GroupMember(new Artech.Genexus.Common.Objects.Attribute(member.GetAttribute("supertype")), new Artech.Genexus.Common.Objects.Attribute(member.GetAttribute("subtype"))));
				model.SubtypeGroups.Add(group.Name, group);
			}
			foreach (XmlElement node in document.DocumentElement.SelectNodes("patternSettings"))
			{
				XmlDocument settings = new XmlDocument();
				// Only the first child element is imported, and it becomes the root of a
				// standalone document. PXOAVSettings.Get finds it under the pattern attribute's
				// value.
				settings.AppendChild(settings.ImportNode(node.SelectSingleNode("*"), true));
				model.PatternSettings.Add(node.GetAttribute("pattern"), settings);
			}
			return model;
		}

		public static PatternInstance LoadInstance(XmlDocument document, KBModel model)
		{
			PatternInstance instance = new PatternInstance();
			// The whole document is kept as the pattern part, and PXOAVInstance.Load reads from
			// its document element.
			instance.Name = document.DocumentElement.GetAttribute("name");
			instance.Model = model;
			instance.PatternPart = new PatternInstancePart(document);
			return instance;
		}

		/// <summary>
		/// Loads the pattern's general settings, sets each property that the template declares
		/// and renders the template to the writer.
		/// </summary>
		public static void Render(Template template, PatternInstance instance, string elementPath, string objectType, TextWriter writer)
		{
			// PXOAVSettings.Get uses the embedded defaults when the knowledge base holds no
			// settings under PXOAV.
			GlobalConfigGeneral.FromXml(PXOAVSettings.Get(instance.Model).ToXmlDocument());
			PatternInstanceElement element = new PatternInstanceElement();
			element.InternalPath = elementPath;
			// Properties are matched by declared type, not by name. Every property of one type
			// gets the same value, and properties of other types stay unset.
			foreach (PropertySpec spec in ((ITemplateInterface)template).PropertiesObject.Properties)
			{
				// The XmlNode case gives null when elementPath selects nothing. A missing
				// OBJECT-TYPE throws only for templates that declare a Global.ObjType property,
				// and a value naming no member makes Enum.Parse throw.
				if (spec.Type == typeof(PatternInstance))
					template.SetProperty(spec.Name, instance);
				else if (spec.Type == typeof(PatternInstanceElement))
					template.SetProperty(spec.Name, element);
				else if (spec.Type == typeof(XmlNode))
					template.SetProperty(spec.Name, instance.PatternPart.ToXmlDocument().SelectSingleNode(elementPath));
				else if (spec.Type == typeof(Global.ObjType))
					template.SetProperty(spec.Name, Enum.Parse(typeof(Global.ObjType), objectType ?? throw new ArgumentException("The template needs an OBJECT-TYPE: " + string.Join(", ", Enum.GetNames(typeof(Global.ObjType))) + ".")));
			}
			// The render starts with no pending new line, and the flag's final value is not used.
			bool newLinePending = false;
			template.Render(writer, ref newLinePending);
		}
	}
}
