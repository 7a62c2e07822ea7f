using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A validation rule hooked onto an attribute; false means the attribute is not valid.
	/// </summary>
	public delegate bool Valid();

	/// <summary>
	/// One value of an entity, with its null state, change tracking, limits and validation.
	/// </summary>
	[Serializable]
	public abstract class AbstractAttribute
	{
		private object value;
		private object originalValue;
		private bool changed;

		protected AbstractAttribute(InformationDomainEnum informationDomain)
		{
			InformationDomain = informationDomain;
			Description = string.Empty;
			ValidationFailureDescription = string.Empty;
			Visible = true;
		}

		public InformationDomainEnum InformationDomain { get; set; }

		/// <summary>The attribute's name as shown to the user, {0} in ValidationFailureDescription.</summary>
		public string Description { get; set; }

		/// <summary>A format string, {0} being the Description, saying why the last validation failed.</summary>
		public string ValidationFailureDescription { get; set; }

		/// <summary>Extra rules, each run by Valid after the attribute's own limits.</summary>
		public Valid ValidationDelegate { get; set; }

		public bool ReadOnly { get; set; }

		public bool Required { get; set; }

		public bool Visible { get; set; }

		/// <summary>True while the attribute holds no value.</summary>
		public bool IsNull
		{
			get { return value == null; }
			set
			{
				if (value)
					SetObjectValue(null);
				else if (this.value == null)
					SetObjectValue(DefaultValue);
			}
		}

		/// <summary>The value as an object, null when IsNull.</summary>
		public object ObjectValue
		{
			get { return value; }
		}

		/// <summary>The value the attribute takes when it is no longer null and none was given.</summary>
		protected abstract object DefaultValue { get; }

		/// <summary>The typed value, or the default of the type when IsNull.</summary>
		protected T GetValue<T>()
		{
			return value == null ? default(T) : (T)value;
		}

		/// <summary>Sets the value; a value that differs from the current one marks the attribute changed.</summary>
		protected void SetObjectValue(object newValue)
		{
			if (!Equals(newValue, value))
			{
				value = newValue;
				changed = true;
			}
		}

		/// <summary>Takes a value read from the database, converting it to the attribute's type.</summary>
		public virtual void SetDatabaseValue(object databaseValue)
		{
			SetObjectValue(databaseValue);
		}

		public virtual bool Changed()
		{
			return isChanged();
		}

		/// <summary>Whether the value changed; a list attribute adds the changes of its items.</summary>
		protected virtual bool isChanged()
		{
			return changed;
		}

		/// <summary>Accepts the current value as the one UndoChanges goes back to.</summary>
		public virtual void ClearChangeFlag()
		{
			originalValue = value;
			changed = false;
		}

		/// <summary>Goes back to the value held when the change flag was last cleared.</summary>
		public virtual void UndoChanges()
		{
			value = originalValue;
			changed = false;
		}

		/// <summary>True when the attribute was null when the change flag was last cleared.</summary>
		public bool PreviousIsNull
		{
			get { return originalValue == null; }
		}

		/// <summary>The value held when the change flag was last cleared.</summary>
		protected object PreviousObjectValue
		{
			get { return originalValue; }
		}

		/// <summary>Takes the value of another attribute (a change, if it differs).</summary>
		public void Assign(AbstractAttribute source)
		{
			SetObjectValue(source.value);
		}

		/// <summary>
		/// Copies the value of another attribute; with the change state, this one also takes its original
		/// value and change flag.
		/// </summary>
		public virtual void CloneValue(AbstractAttribute source, bool withChangeState)
		{
			SetObjectValue(source.value);
			if (withChangeState)
			{
				originalValue = source.originalValue;
				changed = source.changed;
			}
		}

		/// <summary>
		/// True when the value is given if required, lies within the attribute's limits and passes every
		/// ValidationDelegate rule; otherwise ValidationFailureDescription says why.
		/// </summary>
		public virtual bool Valid()
		{
			if (IsNull && Required)
			{
				ValidationFailureDescription = "{0} is required";
				return false;
			}
			string failure = CheckLimits();
			if (failure != null)
			{
				ValidationFailureDescription = failure;
				return false;
			}
			if (ValidationDelegate != null)
			{
				foreach (Valid rule in ValidationDelegate.GetInvocationList())
				{
					if (!rule())
						return false;
				}
			}
			return true;
		}

		/// <summary>Null when the value is within the limits, else the failure description.</summary>
		protected virtual string CheckLimits()
		{
			return null;
		}

		/// <summary>The failure message, with the attribute's description in place of {0}.</summary>
		public string FailureMessage
		{
			get { return string.Format(ValidationFailureDescription ?? "", Description); }
		}

		public override string ToString()
		{
			return value == null ? string.Empty : value.ToString();
		}

		#region Over the attributes of an object

		/// <summary>
		/// The attributes of an object: an attribute itself, what IGetAttributes gives, the items of a
		/// list, or else the attribute fields of the object and its base classes (also for an entity that
		/// is itself an attribute and holds attributes of its own).
		/// </summary>
		public static IEnumerable<AbstractAttribute> AttributesOf(object o)
		{
			if (o == null)
				yield break;
			AbstractAttribute attribute = o as AbstractAttribute;
			EntityDataSetMapper.IGetAttributes getAttributes = o as EntityDataSetMapper.IGetAttributes;
			if (attribute != null && AttributeFields(o.GetType()).Count == 0)
			{
				yield return attribute;
				if (attribute is ListAttribute)
					foreach (object item in ((ListAttribute)attribute).Value)
						foreach (AbstractAttribute a in AttributesOf(item))
							yield return a;
			}
			else if (getAttributes != null)
			{
				foreach (AbstractAttribute a in getAttributes.Attributes())
					yield return a;
			}
			else if (o is IEnumerable && !(o is string) && attribute == null)
			{
				foreach (object item in (IEnumerable)o)
					foreach (AbstractAttribute a in AttributesOf(item))
						yield return a;
			}
			else
			{
				foreach (FieldInfo field in AttributeFields(o.GetType()))
				{
					AbstractAttribute a = field.GetValue(o) as AbstractAttribute;
					if (a != null)
						yield return a;
				}
			}
		}

		/// <summary>The attribute fields of a type and its base classes, the base classes' first, private ones included.</summary>
		internal static List<FieldInfo> AttributeFields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				List<FieldInfo> declared = new List<FieldInfo>();
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(AbstractAttribute).IsAssignableFrom(field.FieldType))
						declared.Add(field);
				}
				fields.InsertRange(0, declared);
			}
			return fields;
		}

		public static bool Valid(object o)
		{
			return Valid(o, new ValidationErrors());
		}

		/// <summary>Validates every attribute of the object, adding an error for each one that fails.</summary>
		public static bool Valid(object o, ValidationErrors errors)
		{
			bool valid = true;
			foreach (AbstractAttribute attribute in AttributesOf(o))
			{
				if (!attribute.Valid())
				{
					valid = false;
					errors.Add(new ValidationError(attribute.FailureMessage, attribute.Description, attribute));
				}
			}
			return valid;
		}

		public static bool Changed(object o)
		{
			foreach (AbstractAttribute attribute in AttributesOf(o))
			{
				if (attribute.Changed())
					return true;
			}
			return false;
		}

		public static void ClearChangeFlags(object o)
		{
			foreach (AbstractAttribute attribute in AttributesOf(o))
				attribute.ClearChangeFlag();
		}

		public static void UndoChanges(object o)
		{
			foreach (AbstractAttribute attribute in AttributesOf(o))
				attribute.UndoChanges();
		}

		#endregion
	}
}
