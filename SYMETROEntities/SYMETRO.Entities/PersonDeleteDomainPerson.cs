/*
 * A PersonSummary extended with the flags and display values used when choosing people for
 * deletion. The constructor binds the base person fields and nine extra columns, then sets
 * Selected from AutoSelectable. A person is therefore preselected only when none of five blocking
 * flags is set. The string properties format values for display: the date as day/month/year, age
 * right-aligned in ten characters, and each flag as "Yes" or an empty string.
 */
#region Using directives

using System.Data;

#endregion

namespace SYMETRO.Entities {
    public class PersonDeleteDomainPerson : PersonSummary {

        private BoolAttribute protectedStatus = new BoolAttribute(InformationDomainEnum.Default);
        private BoolAttribute everInCare = new BoolAttribute(InformationDomainEnum.Default);
        private BoolAttribute everSEN = new BoolAttribute(InformationDomainEnum.Default);
        private StringAttribute academicYearOfLeaving = new StringAttribute(1, 20, InformationDomainEnum.Default);
        private StringAttribute displayName = new StringAttribute(1, 125, InformationDomainEnum.Default);
        private DateAttribute dateOfBirth = new DateAttribute(InformationDomainEnum.Default);
        private IntegerAttribute age = new IntegerAttribute(InformationDomainEnum.Default);
        private BoolAttribute outstandingFees = new BoolAttribute(InformationDomainEnum.Default);
        private BoolAttribute everDinnerMoney = new BoolAttribute(InformationDomainEnum.Default);

        public PersonDeleteDomainPerson(DataRow row) {
            doPopulate(row);
        }

        /// <summary>
        /// The base fields are bound first. Selected is set last so it reflects the values just
        /// bound.
        /// </summary>
        protected override void doPopulate(DataRow row) {
            base.doPopulate(row);
            SqlBinding.BindAttribute(row, "protected", protectedStatus);
            SqlBinding.BindAttribute(row, "everInCare", everInCare);
            SqlBinding.BindAttribute(row, "everSEN", everSEN);
            SqlBinding.BindAttribute(row, "academicYearOfLeaving", academicYearOfLeaving);
            SqlBinding.BindAttribute(row, "dateOfBirth", dateOfBirth);
            SqlBinding.BindAttribute(row, "age", age);
            SqlBinding.BindAttribute(row, "name", displayName);
            SqlBinding.BindAttribute(row, "oustanding_fees", outstandingFees);
            SqlBinding.BindAttribute(row, "ever_dinner_money", everDinnerMoney);
            Selected = AutoSelectable;
        }

        public bool Protected {
            get { return protectedStatus.Value; }
        }

        public bool AutoSelectable {
            // All five flags must be false. For example, a person never in care and never SEN but
            // with protected set is not auto-selectable. Age, date of birth and leaving year play
            // no part.
            get { return !everSEN.Value && !everInCare.Value && !protectedStatus.Value && !outstandingFees.Value && !everDinnerMoney.Value; }
        }

        /// <summary>
        /// Starts as AutoSelectable but stays settable, so a caller can override the preselection.
        /// </summary>
        public bool Selected { get; set; }

        public string DateOfBirth {
            get { return dateOfBirth.Value.ToString("dd/MM/yyyy"); }
        }

        public string Age {
            // An age of 7 becomes "7" padded on the left with nine spaces.
            get { return age.Value.ToString().PadLeft(10); }
        }

        public string AcademicYearOfLeaving {
            get { return academicYearOfLeaving.Value; }
        }

        public string DisplayName {
            get { return displayName.Value; }
        }

        public string ProtectedStatus {
            get {
                // ProtectedStatus, EverInCare, EverSEN, OutstandingFees and EverDinnerMoney all
                // map true to "Yes" and false to an empty string.
                if (protectedStatus.Value == false) {
                    return "";
                } else {
                    return "Yes";
                }
            }
        }

        public string EverInCare {
            get {
                if (everInCare.Value == false) {
                    return "";
                } else {
                    return "Yes";
                }
            }
        }

        public string EverSEN {
            get {
                if (everSEN.Value == false) {
                    return "";
                } else {
                    return "Yes";
                }
            }
        }

        public string OutstandingFees {
            get {
                if (outstandingFees.Value == false) {
                    return "";
                }
                return "Yes";
            }
        }

        public string EverDinnerMoney {
            get {
                if (everDinnerMoney.Value == false) {
                    return "";
                }
                return "Yes";
            }
        }
    }
}
