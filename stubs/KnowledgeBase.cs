// Stand-in for the host IDE's SDK: the knowledge base model, its transactions and subtype groups,
// and the pattern instance that the host hands to a template. Plain, with the members that the
// templates and the example call.
using System.Collections.Generic;
using System.Xml;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;

namespace Artech.Architecture.Common.Objects
{
	public class KBObject
	{
		public string Name { get; set; }
		public string Description { get; set; }
	}

	public class KBObjectPart
	{
	}

	/// <summary>
	/// The knowledge base: its transactions and subtype groups by name, and the settings that
	/// it holds for a pattern, by the pattern's name.
	/// </summary>
	public class KBModel
	{
		public Dictionary<string, Transaction> Transactions { get; } = new Dictionary<string, Transaction>();
		public Dictionary<string, SubtypeGroup> SubtypeGroups { get; } = new Dictionary<string, SubtypeGroup>();
		public Dictionary<string, XmlDocument> PatternSettings { get; } = new Dictionary<string, XmlDocument>();
	}
}

namespace Artech.Packages.Patterns.Objects
{
	using Artech.Architecture.Common.Objects;

	public class PatternInstancePart
	{
		private XmlDocument m_Document;

		public PatternInstancePart(XmlDocument document)
		{
			m_Document = document;
		}

		public XmlDocument ToXmlDocument()
		{
			return m_Document;
		}
	}

	public class PatternInstance
	{
		public string Name { get; set; }
		public KBModel Model { get; set; }
		public PatternInstancePart PatternPart { get; set; }
	}

	public class PatternInstanceElement
	{
		/// <summary>
		/// XPath of the element in the instance document.
		/// </summary>
		public string InternalPath { get; set; }
	}
}

namespace Artech.Genexus.Common
{
	public enum PartType
	{
		Events
	}
}

namespace Artech.Genexus.Common.Objects
{
	using Artech.Architecture.Common.Objects;

	public class Attribute
	{
		public Attribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	/// <summary>
	/// A group of a transaction's attributes, such as its primary key.
	/// </summary>
	public class Group : List<TransactionAttribute>
	{
	}

	public class Transaction : KBObject
	{
		public Transaction(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public TransactionStructure Structure { get; } = new TransactionStructure();
	}

	public class SubtypeGroup : KBObject
	{
		public SubtypeGroup(string name)
		{
			Name = name;
		}

		public GroupStructure GroupStructure { get; } = new GroupStructure();
	}
}

namespace Artech.Genexus.Common.Parts
{
	using Artech.Genexus.Common.Objects;

	public class TransactionStructure
	{
		public TransactionLevel Root { get; } = new TransactionLevel();
	}

	public class TransactionLevel
	{
		public Group PrimaryKey { get; } = new Group();
	}

	/// <summary>
	/// An attribute in a transaction's structure; two are equal when they name the same attribute.
	/// </summary>
	public class TransactionAttribute
	{
		private Attribute m_Attribute;

		public TransactionAttribute(TransactionStructure structure, Attribute attribute)
		{
			m_Attribute = attribute;
		}

		public string Name { get { return m_Attribute.Name; } }

		public override bool Equals(object other)
		{
			return other is TransactionAttribute attribute && attribute.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}
	}

	/// <summary>
	/// A member of a subtype group: the subtype and the supertype that it stands for.
	/// </summary>
	public class GroupMember
	{
		public GroupMember(Attribute supertype, Attribute subtype)
		{
			Supertype = supertype;
			Subtype = subtype;
		}

		public Attribute Supertype { get; }
		public Attribute Subtype { get; }
	}

	public class GroupStructure
	{
		public List<GroupMember> PrimaryKey { get; } = new List<GroupMember>();
	}
}
