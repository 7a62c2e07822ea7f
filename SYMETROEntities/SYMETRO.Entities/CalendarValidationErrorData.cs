/*
 * Pairs an entity object with one of its attributes to record which attribute of which entity an
 * error refers to; both are stored as given, unchecked, and exposed read-only.
 */
using System;

namespace SYMETRO.Entities
{
	public class CalendarValidationErrorData
	{
		#region Data
		private object entity;
		private AbstractAttribute attribute;
		#endregion

		#region Constructors
		public CalendarValidationErrorData( object entity, AbstractAttribute attribute )
		{
			this.entity = entity;
			this.attribute = attribute;
		}
		#endregion

		#region Properties
		public object Entity
		{
			get{return(entity);}
		}

		public AbstractAttribute Attribute
		{
			get{return(attribute);}
		}
		#endregion
	}
}
