/*
 * Exception for a unique learner number already allocated to another student; Message gives
 * localised text, constructor parameters are ignored, and ExceptionID is 300.
 */
namespace SYMETRO.Entities
{
    public class DatabaseExceptionDuplicateUniqueLearnerNumber : DatabaseException
    {
        public DatabaseExceptionDuplicateUniqueLearnerNumber(string[] errorParameters)
        {
        }

        public string Message
        {
            get
            {
                return (Cache.UserInterfaceLabel("The ULN you have entered has already been allocated to another student. Please check with the registration service"));
            }
        }

        public static int ExceptionID = 300;
    }
}
