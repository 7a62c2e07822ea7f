/*
 * Holds the core fields of a fee concession as attribute objects that carry their own value and
 * change state. Populate binds them from named data row columns, and Valid, Changed, UndoChanges
 * and ClearChangeFlags hand this whole object to the matching AbstractAttribute method. Both
 * constructors mark the required attributes first and clear change flags last, so a freshly built
 * or loaded summary reports no changes. ToString and the interface members let it stand in lists
 * of id, code and description entities.
 */
using System;
using System.Data;
using SYMETRO.EntityCommon;
using SYMETRO.AttributeCommon;

namespace SYMETRO.Entities
{
    public class ConcessionSummary : IIDEntity, IIDCodeDescriptionEntity
    {
        #region Attribute Declarations

        /// <summary>
        /// Backs both FeeConcessionId and the interface ID property; unlike most fields it is not
        /// marked required.
        /// </summary>
        protected IntegerAttribute feeConcessionId = new IntegerAttribute(InformationDomainEnum.itNone);
        protected StringAttribute code = new StringAttribute(1, 10, InformationDomainEnum.itNone);
        protected StringAttribute description = new StringAttribute(1, 100, InformationDomainEnum.itNone);
        protected DoubleAttribute fundValue = new DoubleAttribute(0, 1000000000000000, InformationDomainEnum.itNone);
        protected StringAttribute currency = new StringAttribute(1, 3, InformationDomainEnum.itNone);
        /// <summary>
        /// Allowed values for the concession type come through StudentCache.GetConcessionTypes.
        /// </summary>
        protected EntityAttribute concessionType = new EntityAttribute(
                        InformationDomainEnum.itNone,
                        new AbstractCollectionReference(StudentCache.GetConcessionTypes));
		protected BoolAttribute active = new BoolAttribute(InformationDomainEnum.itNone);

		#endregion

        #region Constructors
        public ConcessionSummary()
        {
            initialiseAttributes();
            ClearChangeFlags();
        }

        /// <summary>
        /// Populate is virtual, so when a derived type reaches this constructor its override is the
        /// one that runs.
        /// </summary>
        public ConcessionSummary(DataRow row)
        {
            initialiseAttributes();
            Populate(row);
            ClearChangeFlags();
        }
        #endregion

        #region Properties
        public IntegerAttribute FeeConcessionIdAttribute
        {
			get { return feeConcessionId;}
		}
        public StringAttribute CodeAttribute
        {
			get { return code;}
		}
        public StringAttribute DescriptionAttribute
        {
			get { return description;}
		}
        public DoubleAttribute FundValueAttribute
        {
			get { return fundValue;}
		}
        public StringAttribute CurrencyAttribute
        {
			get { return currency;}
		}
        public EntityAttribute ConcessionTypeAttribute
        {
			get { return concessionType;}
		}
        public BoolAttribute ActiveAttribute
        {
			get { return active;}
		}

        public int FeeConcessionId
        {
            get { return feeConcessionId.Value; }
            set { feeConcessionId.Value = value; }
        }
        public string Code
        {
            get { return code.Value; }
            set { code.Value = value; }
        }
        public double FundValue
        {
            get { return fundValue.Value; }
            set { fundValue.Value = value; }
        }
        public string Currency
        {
            get { return currency.Value; }
            set { currency.Value = value; }
        }
        /// <summary>
        /// The as cast returns null when the stored entity is not a ConcessionType.
        /// </summary>
        public ConcessionType ConcessionType
        {
            get { return concessionType.Value as ConcessionType; }
            set { concessionType.Value = value; }
        }
        public bool Active
        {
            get { return active.Value; }
            set { active.Value = value; }
        }
        /// <summary>
        /// Joins currency and amount with a space, skipping whichever part is null: currency GBP
        /// with fund value 250 gives "GBP 250", a null currency gives " 250", and both null give an
        /// empty string.
        /// </summary>
        public string FundValueWithCurrency
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                if (!currency.IsNull) sb.Append(Currency);

                if (!fundValue.IsNull)
                {
                    sb.Append(" ");
                    sb.Append(FundValue);
                }
                return sb.ToString();
            }
        }

        #endregion

        #region IIDCodeDescriptionEntity Members

        /// <summary>
        /// Maps the interface ID onto the fee concession id, so setting ID changes FeeConcessionId
        /// and the underlying attribute.
        /// </summary>
        public int ID
        {
            get { return FeeConcessionId; }
            set { FeeConcessionId = value; }
        }

        public string Description
        {
            get { return description.Value; }
            set { description.Value = value; }
        }


        #endregion

        #region private methods
        /// <summary>
        /// Marks every attribute except the id and the active flag as required.
        /// </summary>
        private void initialiseAttributes()
        {
            code.Required = true;
            description.Required = true;
            fundValue.Required = true;
            currency.Required = true;
            concessionType.Required = true;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Binds each attribute from its database column, such as fee_concession_type_id for the
        /// type; change flags are left alone here and the constructors clear them straight after.
        /// </summary>
        public virtual void Populate(DataRow row)
        {
            SqlBinding.BindAttribute(row, "fee_concession_id", feeConcessionId);
            SqlBinding.BindAttribute(row, "code", code);
            SqlBinding.BindAttribute(row, "description", description);
            SqlBinding.BindAttribute(row, "fund_value", fundValue);
            SqlBinding.BindAttribute(row, "currency", currency);
            SqlBinding.BindAttribute(row, "fee_concession_type_id", concessionType);
            SqlBinding.BindAttribute(row, "active", active);
        }
        public virtual bool Valid()
        {
            return AbstractAttribute.Valid(this);
        }
        public virtual bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }
        public virtual void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }
        public virtual void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        /// <summary>
        /// Returns the description, so any text display of the object shows it.
        /// </summary>
        public override string ToString()
        {
            return this.Description;
        }
        #endregion
    }
}
