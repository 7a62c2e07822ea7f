/*
 * Declares read-only access to an e-mail collection and a telephone collection.
 */
namespace SYMETRO.Entities
{
	public interface ICommunication
	{
		//Properties
		EMailCollection Emails { get;}
		TelephoneCollection Phones { get;}
	}
}
