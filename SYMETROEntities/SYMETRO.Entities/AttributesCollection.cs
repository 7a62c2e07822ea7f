using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The attributes of an entity: its attribute fields and those of its base classes, private ones
	/// included, read when used, so attributes created after the collection are members too. An
	/// entity that names its own attributes (IGetAttributes) has just those, as the statics of
	/// AbstractAttribute take them.
	/// </summary>
	[Serializable]
	public class AttributesCollection : IEnumerable
	{
		private readonly object owner;

		public AttributesCollection(object owner)
		{
			this.owner = owner;
		}

		private IEnumerable<KeyValuePair<string, AbstractAttribute>> named()
		{
			EntityDataSetMapper.IGetAttributes getAttributes = owner as EntityDataSetMapper.IGetAttributes;
			AbstractAttribute[] listed = getAttributes == null ? null : getAttributes.Attributes();
			foreach (FieldInfo field in AbstractAttribute.AttributeFields(owner.GetType()))
			{
				AbstractAttribute attribute = field.GetValue(owner) as AbstractAttribute;
				if (attribute != null && (listed == null || Array.IndexOf(listed, attribute) >= 0))
					yield return new KeyValuePair<string, AbstractAttribute>(field.Name, attribute);
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<string, AbstractAttribute> pair in named())
				yield return pair.Value;
		}

		public int Count
		{
			get
			{
				int count = 0;
				foreach (KeyValuePair<string, AbstractAttribute> pair in named())
					count++;
				return count;
			}
		}

		/// <summary>The field name the attribute is held under.</summary>
		public string GetName(AbstractAttribute attribute)
		{
			foreach (KeyValuePair<string, AbstractAttribute> pair in named())
			{
				if (ReferenceEquals(pair.Value, attribute))
					return pair.Key;
			}
			return string.Empty;
		}

		public void CloneValues(AttributesCollection source)
		{
			CloneValues(source, false);
		}

		/// <summary>
		/// Copies the values of the source's attributes into the attributes of the same name here; with
		/// the change state, each also takes the source's original value and change flag.
		/// </summary>
		public void CloneValues(AttributesCollection source, bool withChangeState)
		{
			Dictionary<string, AbstractAttribute> sources = new Dictionary<string, AbstractAttribute>();
			foreach (KeyValuePair<string, AbstractAttribute> pair in source.named())
				sources[pair.Key] = pair.Value;
			foreach (KeyValuePair<string, AbstractAttribute> pair in named())
			{
				AbstractAttribute from;
				if (sources.TryGetValue(pair.Key, out from) && from.GetType() == pair.Value.GetType())
					pair.Value.CloneValue(from, withChangeState);
			}
		}

		public void SetAllReadOnly(bool readOnly)
		{
			foreach (AbstractAttribute attribute in this)
				attribute.ReadOnly = readOnly;
		}
	}
}
