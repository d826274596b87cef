// Replacement for the phone's contact store (Microsoft.WindowsMobile.PocketOutlook). Contacts are
// kept in Contacts.xml in the program's folder, so a contact added in one run is there in the
// next; each stored contact has an id that the store gives it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession : IDisposable
    {
        private readonly ContactFolder contacts = new ContactFolder();

        public ContactFolder Contacts
        {
            get { return contacts; }
        }

        /// <summary>
        /// This stub holds nothing open and its Dispose does nothing. The phone's session releases
        /// its connection to the contact store here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ContactFolder
    {
        private readonly ContactCollection items = new ContactCollection();

        public ContactCollection Items
        {
            get { return items; }
        }
    }

    public class ContactCollection
    {
        /// <summary>
        /// This stub reads Contacts.xml once, when the collection is built, so contacts that other
        /// sessions write later are not in this list; the phone's collection reads the live store.
        /// </summary>
        private readonly List<Contact> contacts = ContactStore.Load();

        /// <summary>
        /// Adding a contact saves it to the store.
        /// </summary>
        public void Add(Contact contact)
        {
            contact.Update();
            contacts.Add(contact);
        }

        /// <summary>
        /// Position of the stored contact with the same id, or -1.
        /// </summary>
        public int IndexOf(Contact contact)
        {
            return ContactStore.IndexOf(contacts, contact);
        }
    }

    public class Contact
    {
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        internal int ItemId;
        internal byte[] PictureData;

        public string FileAs { get { return Get("FileAs"); } set { Fields["FileAs"] = value; } }
        public string FirstName { get { return Get("FirstName"); } set { Fields["FirstName"] = value; } }
        public string MiddleName { get { return Get("MiddleName"); } set { Fields["MiddleName"] = value; } }
        public string LastName { get { return Get("LastName"); } set { Fields["LastName"] = value; } }
        public string BusinessTelephoneNumber { get { return Get("BusinessTelephoneNumber"); } set { Fields["BusinessTelephoneNumber"] = value; } }
        public string MobileTelephoneNumber { get { return Get("MobileTelephoneNumber"); } set { Fields["MobileTelephoneNumber"] = value; } }
        public string HomeTelephoneNumber { get { return Get("HomeTelephoneNumber"); } set { Fields["HomeTelephoneNumber"] = value; } }
        public string Business2TelephoneNumber { get { return Get("Business2TelephoneNumber"); } set { Fields["Business2TelephoneNumber"] = value; } }
        public string Home2TelephoneNumber { get { return Get("Home2TelephoneNumber"); } set { Fields["Home2TelephoneNumber"] = value; } }
        public string CompanyTelephoneNumber { get { return Get("CompanyTelephoneNumber"); } set { Fields["CompanyTelephoneNumber"] = value; } }
        public string RadioTelephoneNumber { get { return Get("RadioTelephoneNumber"); } set { Fields["RadioTelephoneNumber"] = value; } }
        public string AssistantTelephoneNumber { get { return Get("AssistantTelephoneNumber"); } set { Fields["AssistantTelephoneNumber"] = value; } }
        public string CarTelephoneNumber { get { return Get("CarTelephoneNumber"); } set { Fields["CarTelephoneNumber"] = value; } }
        public string BusinessFaxNumber { get { return Get("BusinessFaxNumber"); } set { Fields["BusinessFaxNumber"] = value; } }
        public string Email1Address { get { return Get("Email1Address"); } set { Fields["Email1Address"] = value; } }
        public string Categories { get { return Get("Categories"); } set { Fields["Categories"] = value; } }

        /// <summary>
        /// The contact's picture, or null when it has none.
        /// </summary>
        public Bitmap Picture
        {
            get { return PictureData == null ? null : new Bitmap(new MemoryStream(PictureData)); }
        }

        public void SetPicture(string path)
        {
            PictureData = File.ReadAllBytes(path);
        }

        /// <summary>
        /// Writes the contact to the store: a new contact gets an id, a stored one is replaced.
        /// </summary>
        public void Update()
        {
            ContactStore.Save(this);
        }

        private string Get(string name)
        {
            string value;
            if (Fields.TryGetValue(name, out value) && value != null)
            {
                return value;
            }
            return string.Empty;
        }
    }

    internal static class ContactStore
    {
        private static string StorePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(ContactStore).Assembly.Location), "Contacts.xml"); }
        }

        internal static List<Contact> Load()
        {
            List<Contact> contacts = new List<Contact>();
            if (!File.Exists(StorePath))
            {
                return contacts;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(StorePath);
            foreach (XmlElement element in doc.DocumentElement.SelectNodes("Contact"))
            {
                Contact contact = new Contact();
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if (attribute.Name == "Id")
                    {
                        contact.ItemId = Convert.ToInt32(attribute.Value);
                    }
                    else if (attribute.Name == "Picture")
                    {
                        contact.PictureData = Convert.FromBase64String(attribute.Value);
                    }
                    else
                    {
                        contact.Fields[attribute.Name] = attribute.Value;
                    }
                }
                contacts.Add(contact);
            }
            return contacts;
        }

        internal static void Save(Contact contact)
        {
            List<Contact> contacts = Load();
            int index = IndexOf(contacts, contact);
            if (index < 0)
            {
                int lastId = 0;
                foreach (Contact c in contacts)
                {
                    lastId = Math.Max(lastId, c.ItemId);
                }
                contact.ItemId = lastId + 1;
                contacts.Add(contact);
            }
            else
            {
                contacts[index] = contact;
            }

            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Contacts");
            doc.AppendChild(root);
            foreach (Contact c in contacts)
            {
                XmlElement element = doc.CreateElement("Contact");
                element.SetAttribute("Id", c.ItemId.ToString());
                foreach (KeyValuePair<string, string> field in c.Fields)
                {
                    if (!string.IsNullOrEmpty(field.Value))
                    {
                        element.SetAttribute(field.Key, field.Value);
                    }
                }
                if (c.PictureData != null)
                {
                    element.SetAttribute("Picture", Convert.ToBase64String(c.PictureData));
                }
                root.AppendChild(element);
            }
            doc.Save(StorePath);
        }

        internal static int IndexOf(List<Contact> contacts, Contact contact)
        {
            return contacts.FindIndex(delegate(Contact c) { return contact.ItemId != 0 && c.ItemId == contact.ItemId; });
        }

        /// <summary>
        /// The first stored contact with a telephone number equal to the given one, else null.
        /// </summary>
        internal static Contact FindByNumber(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return null;
            }
            foreach (Contact contact in Load())
            {
                foreach (KeyValuePair<string, string> field in contact.Fields)
                {
                    if (field.Key.EndsWith("TelephoneNumber") && field.Value == number)
                    {
                        return contact;
                    }
                }
            }
            return null;
        }
    }
}
