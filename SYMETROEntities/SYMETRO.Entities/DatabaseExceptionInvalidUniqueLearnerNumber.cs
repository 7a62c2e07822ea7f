/*
 * Exception for a number failing the unique learner number allocation formula; Message gives
 * localised text, constructor parameters are ignored, and ExceptionID is 500.
 */
namespace SYMETRO.Entities
{
    public class DatabaseExceptionInvalidUniqueLearnerNumber : DatabaseException
    {
        public DatabaseExceptionInvalidUniqueLearnerNumber(string[] errorParameters)
        {
        }

        public string Message
        {
            get
            {
                return (Cache.UserInterfaceLabel("The number you have entered does not match the formula used for allocating Unique Learner Numbers"));
            }
        }

        public static int ExceptionID = 500;
    }
}
