/*
 * Reads a PXOAV pattern instance document into typed objects and resolves the transactions and
 * subtype groups it names against the knowledge base model. PXOAVInstance.Load is the entry point.
 * It builds the optional definition and the values section with its editor, and it keeps the model
 * and root element for other code in this assembly. Attribute readers go through
 * Global.AttributeValue, so a missing node or attribute reads as an empty string and a missing
 * flag as false. PXOAVSettings chooses between the knowledge base's settings and the embedded
 * defaults. DktOAVParameters derives flags for one element, including whether the definition keys
 * appear in the values key.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Packages.Patterns.Objects;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXOAV
{
	/// <summary>
	/// A PXOAV instance: its document with the transactions resolved through the knowledge base.
	/// </summary>
	public class PXOAVInstance
	{
		/// <summary>
		/// Instances come only from Load.
		/// </summary>
		private PXOAVInstance()
		{
		}

		/// <summary>
		/// The definition transaction; null in system-object mode.
		/// </summary>
		public PXOAVDefinition Definition { get; private set; }
		/// <summary>
		/// Load sets this for every instance, unlike Definition, so the values transaction is
		/// looked up in both modes.
		/// </summary>
		public PXOAVValues Values { get; private set; }
		/// <summary>
		/// Holds the classes element itself, or null when the instance has none.
		/// InstanceHelper.HasClasses treats that null as no classes.
		/// </summary>
		public XmlNode Classes { get; private set; }
		public bool AttributeReferenceAsSubtype { get; private set; }

		/// <summary>
		/// DktOAVParameters looks subtype groups up in Model, and InstanceHelper reads Root's
		/// systemObject attribute.
		/// </summary>
		internal KBModel Model { get; private set; }
		internal XmlElement Root { get; private set; }

		public static PXOAVInstance Load(PatternInstance instance)
		{
			PXOAVInstance oav = new PXOAVInstance();
			oav.Model = instance.Model;
			oav.Root = instance.PatternPart.ToXmlDocument().DocumentElement;
			// A missing definition element leaves Definition null. DktOAVParameters and GlobalOAV
			// test for that null to skip definition work.
			XmlNode definition = oav.Root.SelectSingleNode("definition");
			if (definition != null)
				oav.Definition = new PXOAVDefinition(definition, oav.Model);
			// An unknown values transaction throws ApplicationException here, before any template
			// writes output.
			oav.Values = new PXOAVValues(oav.Root.SelectSingleNode("values"), oav.Model);
			oav.Classes = oav.Root.SelectSingleNode("classes");
			oav.AttributeReferenceAsSubtype = Flag(oav.Root, "attributeReferenceAsSubtype");
			return oav;
		}

		/// <summary>
		/// ToLower makes the comparison ignore letter case, so "True" and "TRUE" count. Any other
		/// text, and a missing attribute, gives false.
		/// </summary>
		internal static bool Flag(XmlNode node, string name)
		{
			return Global.AttributeValue(node, name).ToLower() == "true";
		}

		/// <summary>
		/// The lookup uses the dictionary's exact, case-sensitive key. A missing name throws with
		/// the name quoted, where the indexer would throw KeyNotFoundException.
		/// </summary>
		internal static Transaction ParentTransaction(XmlNode node, KBModel model)
		{
			string name = Global.AttributeValue(node, "transaction");
			if (!model.Transactions.ContainsKey(name))
				throw new ApplicationException("Transaction \"" + name + "\" is not in the knowledge base.");
			return model.Transactions[name];
		}
	}

	public class PXOAVDefinition
	{
		/// <summary>
		/// The other two values are kept as raw strings and are empty when absent.
		/// </summary>
		internal PXOAVDefinition(XmlNode node, KBModel model)
		{
			ParentTransaction = PXOAVInstance.ParentTransaction(node, model);
			AttributesPrefix = Global.AttributeValue(node, "attributesPrefix");
			ValidateAttributeChildsExistance = Global.AttributeValue(node, "validateAttributeChildsExistance");
		}

		public Transaction ParentTransaction { get; }
		public string AttributesPrefix { get; }
		public string ValidateAttributeChildsExistance { get; }
	}

	public class PXOAVValues
	{
		internal PXOAVValues(XmlNode node, KBModel model)
		{
			ParentTransaction = PXOAVInstance.ParentTransaction(node, model);
			AttributesPrefix = Global.AttributeValue(node, "attributesPrefix");
			// A missing editor element still gives an editor, with an empty name and type and both
			// flags false, because the attribute readers accept a null node.
			Editor = new PXOAVEditor(node.SelectSingleNode("editor"));
			// These procedure names are kept as written. An empty one only matters when
			// ObjectNames.ProcedureFullName is asked for it.
			ProcessConfirm = Global.AttributeValue(node, "processConfirm");
			DeleteAttributesValues = Global.AttributeValue(node, "deleteAttributesValues");
			AddAttributeValue = Global.AttributeValue(node, "addAttributeValue");
			AddAttributeString = Global.AttributeValue(node, "addAttributeString");
			AddAttributeMemo = Global.AttributeValue(node, "addAttributeMemo");
			AddAttributeBlob = Global.AttributeValue(node, "addAttributeBlob");
		}

		public Transaction ParentTransaction { get; }
		public string AttributesPrefix { get; }
		public PXOAVEditor Editor { get; }
		public string ProcessConfirm { get; }
		public string DeleteAttributesValues { get; }
		public string AddAttributeValue { get; }
		public string AddAttributeString { get; }
		public string AddAttributeMemo { get; }
		public string AddAttributeBlob { get; }
	}

	/// <summary>
	/// The values editor: a web panel, a popup or a component.
	/// </summary>
	public class PXOAVEditor
	{
		internal PXOAVEditor(XmlNode node)
		{
			Name = Global.AttributeValue(node, "name");
			Type = Global.AttributeValue(node, "type");
			IsInTab = PXOAVInstance.Flag(node, "isInTab");
			AllowModes = PXOAVInstance.Flag(node, "allowModes");
		}

		public string Name { get; }
		public string Type { get; }
		public bool IsInTab { get; }
		public bool AllowModes { get; }
	}

	/// <summary>
	/// The pattern's settings: the knowledge base's own, else the default settings shipped here.
	/// </summary>
	public class PXOAVSettings
	{
		private XmlDocument m_Document;

		private PXOAVSettings(XmlDocument document)
		{
			m_Document = document;
			// A missing Form element, or a missing attribute on it, gives an empty style.
			Form = new PXOAVFormSettings(Global.AttributeValue(document.DocumentElement.SelectSingleNode("Form"), "BorderProgrammingStyle"));
		}

		public PXOAVFormSettings Form { get; }

		/// <summary>
		/// The knowledge base's own document replaces the defaults entirely, with no merge. If that
		/// document lacks a section, Global.Setting throws when the section is asked for.
		/// </summary>
		public static PXOAVSettings Get(KBModel model)
		{
			XmlDocument document;
			if (!model.PatternSettings.TryGetValue("PXOAV", out document))
			{
				document = new XmlDocument();
				// Each call without a knowledge base entry loads the embedded resource into a new
				// document.
				using (Stream stream = typeof(PXOAVSettings).Assembly.GetManifestResourceStream("PXOAVSettings.xml"))
					document.Load(stream);
			}
			return new PXOAVSettings(document);
		}

		public XmlDocument ToXmlDocument()
		{
			// Returns the held document itself. When the knowledge base supplied it, changes made
			// through it also show in the model.
			return m_Document;
		}
	}

	public class PXOAVFormSettings
	{
		internal PXOAVFormSettings(string borderProgrammingStyle)
		{
			BorderProgrammingStyle = borderProgrammingStyle;
		}

		public string BorderProgrammingStyle { get; }
	}

	/// <summary>
	/// An attribute named by an element of the instance.
	/// </summary>
	public class AttributeElement
	{
		internal AttributeElement(XmlNode node)
		{
			Name = Global.AttributeValue(node, "name");
		}

		public string Name { get; }
	}

	/// <summary>
	/// The parameters of an instance element, and how the definition transaction's keys stand in
	/// the values transaction's key.
	/// </summary>
	public class DktOAVParameters
	{
		/// <summary>
		/// node is the instance element whose attributes are read. Without a definition the key
		/// comparison is skipped and both containment flags stay false.
		/// </summary>
		public DktOAVParameters(PXOAVInstance instance, XmlNode node)
		{
			// Dependencies and the definition id are columns of the definition transaction, so
			// there are none in system-object mode.
			AllowDependencies = instance.Definition != null && PXOAVInstance.Flag(node, "allowDependencies");
			HasDefinitionId = instance.Definition != null && PXOAVInstance.Flag(node, "hasDefinitionId");
			KeyAttributes = new ArrayList();
			foreach (XmlNode key in node.SelectNodes("keyAttribute"))
				KeyAttributes.Add(new AttributeElement(key));
			string group = Global.AttributeValue(node, "subtypeGroup");
			// An empty or missing subtypeGroup attribute means no group. A name the model lacks
			// throws, which stops generation.
			if (group != "")
			{
				if (!instance.Model.SubtypeGroups.ContainsKey(group))
					throw new ApplicationException("Subtype group \"" + group + "\" is not in the knowledge base.");
				GxSubtypeGroup = instance.Model.SubtypeGroups[group];
			}
			if (instance.Definition != null)
			{
				// Each definition key must stand in the values key, as itself or, with a subtype
				// group, as the subtype of the first member whose supertype it is.
				Group valuesKey = instance.Values.ParentTransaction.Structure.Root.PrimaryKey;
				// This starts true and only ever turns false, so a definition with an empty
				// primary key counts as contained.
				DefinitionKeysContainedInValuesKeys = true;
				foreach (TransactionAttribute key in instance.Definition.ParentTransaction.Structure.Root.PrimaryKey)
				{
					// Without a group the definition key is compared as it is. With a group, a key
					// that is no member's supertype stays null and counts as missing. For example,
					// a member mapping EmployeeTypeId to EmployeeEmployeeTypeId makes the check
					// look for EmployeeEmployeeTypeId in the values key.
					TransactionAttribute valuesAttribute = HasSubtypeGroup ? null : key;
					if (HasSubtypeGroup)
						foreach (GroupMember member in GxSubtypeGroup.GroupStructure.PrimaryKey)
							if (member.Supertype.Name == key.Name)
							{
								// This attribute is built only for the comparison: Contains uses
								// Equals, which compares names.
								valuesAttribute = new TransactionAttribute(instance.Values.ParentTransaction.Structure, member.Subtype);
								break;
							}
					if (valuesAttribute == null || !valuesKey.Contains(valuesAttribute))
						DefinitionKeysContainedInValuesKeys = false;
				}
				// True only when a group is set and every definition key was found through it.
				// With no group this stays false, even when the keys are contained directly.
				DefinitionKeysContainedInValuesKeysAsSubtypes = HasSubtypeGroup && DefinitionKeysContainedInValuesKeys;
			}
		}

		public bool AllowDependencies { get; }
		public bool HasDefinitionId { get; }
		public ArrayList KeyAttributes { get; }
		public SubtypeGroup GxSubtypeGroup { get; }
		public bool DefinitionKeysContainedInValuesKeys { get; }
		public bool DefinitionKeysContainedInValuesKeysAsSubtypes { get; }

		public bool HasKeyAttributes
		{
			get { return KeyAttributes.Count > 0; }
		}

		public bool HasSubtypeGroup
		{
			get { return GxSubtypeGroup != null; }
		}
	}
}
