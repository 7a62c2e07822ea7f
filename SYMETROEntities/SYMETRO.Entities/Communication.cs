/*
 * Bundles a telephone collection and an e-mail collection under one information domain, either
 * empty or loaded from separate e-mail and phone tables. Callers treat the pair as one unit for
 * change detection, flag clearing, XML output and read-only locking. Every operation is forwarded
 * to both collections, and each collection handles its own items.
 */
using System;
using System.Xml;
using System.Data;

namespace SYMETRO.Entities
{
    public class Communication : ICommunication
    {
        private TelephoneCollection phones;
        private EMailCollection emails;
        private InformationDomainEnum infoDomain;

        public TelephoneCollection Phones
        {
            get { return phones; }
        }

        public EMailCollection Emails
        {
            get { return emails; }
        }

        public InformationDomainEnum InfoDomain
        {
            get { return infoDomain; }
        }

        public Communication(InformationDomainEnum domain)
        {
            infoDomain = domain;
            emails = new EMailCollection(domain);
            phones = new TelephoneCollection(domain);
        }

        public Communication(InformationDomainEnum domain, DataTable emailData, DataTable phoneData)
        {
            infoDomain = domain;
            emails = new EMailCollection(domain, emailData);
            // TelephoneCollection takes the table before the domain, the reverse of
            // EMailCollection's argument order.
            phones = new TelephoneCollection(phoneData, domain);
        }

        public bool Changed()
        {
            // True if either collection reports item changes or its own State is Updated. The
            // leading false only starts the chain of ors.
            return false
                || emails.Changed()
                || emails.State == EMailState.Updated
                || phones.Changed()
                || phones.State == TelephoneState.Updated;
        }

        /// <summary>
        /// Clears the collections' own flags and those of every e-mail and phone, which then
        /// count as Unchanged.
        /// </summary>
        public void ClearChangeFlags()
        {
            emails.ClearChangeFlag();
            phones.ClearChangeFlag();
            emails.ClearChangeFlags();
            phones.ClearChangeFlags();
        }

        public String ToXml()
        {
            // The result is a Communication root with the phones element first and the emails
            // element second, returned as a string without an XML declaration because none is
            // added.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement socRootElement = xmlDoc.CreateElement("Communication");
            xmlDoc.AppendChild(socRootElement);

            socRootElement.AppendChild(phones.ToXml(xmlDoc));
            socRootElement.AppendChild(emails.ToXml(xmlDoc));
            return xmlDoc.OuterXml;
        }

        public void SetReadOnly()
        {
            // Both collections are locked first, then each item is locked by index across the
            // collection's Value list.
            phones.ReadOnly = true;
            emails.ReadOnly = true;
            for (int n = 0; n < phones.Value.Count; ++n)
            {
                phones.Item(n).SetReadOnly();
            }
            for (int n = 0; n < emails.Value.Count; ++n)
            {
                emails.Item(n).SetReadOnly();
            }
        }
    }
}
