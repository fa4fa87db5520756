// Stand-in for the SCCM site server (the SMS Provider), not the SDK. It keeps one site in the
// XML file <server>.xml in the folder that the environment variable SMS_SITES names: the site
// code, one account, and the site's instances, one element each (class name as element name,
// scalar properties as attributes, array properties as child elements named after them).
// Only the members that OU_SCCM's Form1 calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public class SmsException : Exception
    {
        public SmsException(string message) : base(message) { }
    }

    public class SmsNamedValuesDictionary : Dictionary<string, object> { }

    public enum RefreshTypeEnum { Periodic = 2 }

    public interface IResultObject
    {
        ResultProperty this[string propertyName] { get; }
        Dictionary<string, string> PropertyList { get; }
        Dictionary<string, IResultObject> EmbeddedPropertyLists { get; }
        void Put();
        void Get();
        void SetArrayItems(string propertyName, List<IResultObject> items);
        IResultObject ExecuteMethod(string methodName, Dictionary<string, object> inParams);
    }

    /// <summary>One property of an instance.</summary>
    public class ResultProperty
    {
        private readonly XElement owner;
        private readonly string name;

        internal ResultProperty(XElement owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        public string StringValue
        {
            get { return (string)owner.Attribute(name); }
            set { owner.SetAttributeValue(name, value); }
        }

        public bool BooleanValue
        {
            get { return bool.Parse(StringValue); }
            set { StringValue = value.ToString(); }
        }

        public int IntegerValue
        {
            get { return int.Parse(StringValue); }
            set { StringValue = value.ToString(); }
        }

        public string[] StringArrayValue
        {
            get { return owner.Elements(name).Select(e => e.Value).ToArray(); }
        }
    }
}

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    public class WqlConnectionManager
    {
        private string siteFile;

        /// <summary>
        /// The named values are ignored in this stub, unlike the SDK's WqlConnectionManager, which
        /// keeps them as the context sent with its calls.
        /// </summary>
        public WqlConnectionManager(SmsNamedValuesDictionary namedValues)
        {
            QueryProcessor = new WqlQueryProcessor(this);
        }

        public WqlQueryProcessor QueryProcessor { get; private set; }

        public void Connect(string server)
        {
            string file = Path.Combine(Environment.GetEnvironmentVariable("SMS_SITES") ?? "", server + ".xml");
            if (!File.Exists(file))
            {
                throw new SmsException("No SMS Provider on server " + server);
            }
            siteFile = file;
        }

        public void Connect(string server, string user, string password)
        {
            Connect(server);
            XElement site = Load().Root;
            // User and password are checked against attributes of the site file, the user without
            // regard to case; the real provider authenticates the account through Windows instead.
            if (!string.Equals(user, (string)site.Attribute("UserName"), StringComparison.OrdinalIgnoreCase)
                || password != (string)site.Attribute("Password"))
            {
                siteFile = null;
                throw new UnauthorizedAccessException("Access denied for " + user);
            }
        }

        public IResultObject GetInstance(string objectPath)
        {
            int dot = objectPath.IndexOf('.');
            XElement found = Load().Root.Elements(objectPath.Substring(0, dot)).FirstOrDefault(e =>
                Regex.Matches(objectPath.Substring(dot + 1), @"(\w+)=(?:'([^']*)'|([^,]*))").Cast<Match>().All(key =>
                    (string)e.Attribute(key.Groups[1].Value) == key.Groups[2].Value + key.Groups[3].Value));
            if (found == null)
            {
                throw new SmsException("Not found: " + objectPath);
            }
            return new WqlResultObject(this, found);
        }

        public IResultObject CreateInstance(string className)
        {
            return new WqlResultObject(this, new XElement(className));
        }

        public IResultObject CreateEmbeddedObjectInstance(string className)
        {
            return CreateInstance(className);
        }

        /// <summary>Class methods: only SMS_CollectionRuleQuery.ValidateQuery.</summary>
        public IResultObject ExecuteMethod(string className, string methodName, Dictionary<string, object> inParams)
        {
            if (className + "." + methodName != "SMS_CollectionRuleQuery.ValidateQuery")
            {
                throw new SmsException("Unknown method " + className + "." + methodName);
            }
            // ValidateQuery here only checks that the text has the shape "select ... from class",
            // unlike the SMS Provider, which checks the WQL against its classes and properties.
            bool valid = Regex.IsMatch((string)inParams["WQLQuery"], @"^\s*select\s.+\sfrom\s+\w+",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return WqlResultObject.Parameters(this, valid);
        }

        internal XDocument Load()
        {
            return XDocument.Load(siteFile);
        }

        internal void Save(XDocument site)
        {
            site.Save(siteFile);
        }
    }

    public class WqlQueryProcessor
    {
        private readonly WqlConnectionManager connection;

        internal WqlQueryProcessor(WqlConnectionManager connection)
        {
            this.connection = connection;
        }

        /// <summary>The instances of the class that the query selects from.</summary>
        public List<IResultObject> ExecuteQuery(string query)
        {
            // Any where clause is ignored, so every instance of the named class is returned,
            // unlike the provider, which applies the query's conditions.
            string className = Regex.Match(query, @"\sfrom\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            return connection.Load().Root.Elements()
                .Where(e => string.Equals(e.Name.LocalName, className, StringComparison.OrdinalIgnoreCase))
                .Select(e => (IResultObject)new WqlResultObject(connection, e)).ToList();
        }
    }

    public class WqlResultObject : IResultObject
    {
        private readonly WqlConnectionManager connection;
        private readonly XElement element;

        internal WqlResultObject(WqlConnectionManager connection, XElement element)
        {
            this.connection = connection;
            this.element = element;
        }

        internal static IResultObject Parameters(WqlConnectionManager connection, object returnValue)
        {
            return new WqlResultObject(connection, new XElement("__PARAMETERS", new XAttribute("ReturnValue", returnValue)));
        }

        public ResultProperty this[string propertyName]
        {
            get { return new ResultProperty(element, propertyName); }
        }

        public Dictionary<string, string> PropertyList
        {
            get { return element.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value); }
        }

        public Dictionary<string, IResultObject> EmbeddedPropertyLists
        {
            get
            {
                return element.Elements("PropertyLists").Elements().ToDictionary(e => (string)e.Attribute("PropertyListName"),
                    e => (IResultObject)new WqlResultObject(connection, e));
            }
        }

        /// <summary>Stores the instance; a new SMS_Collection gets its CollectionID here.</summary>
        public void Put()
        {
            XDocument site = connection.Load();
            string siteCode = (string)site.Root.Attribute("SiteCode");
            if (element.Name == "SMS_Collection" && this["CollectionID"].StringValue == null)
            {
                int count = site.Root.Elements("SMS_Collection").Count(e => ((string)e.Attribute("CollectionID")).StartsWith(siteCode));
                this["CollectionID"].StringValue = siteCode + (count + 1).ToString("X5");
            }
            if (element.Name == "SMS_CollectToSubCollect" && Stored(site, "SMS_Collection", this["parentCollectionID"].StringValue) == null)
            {
                throw new SmsException("Parent collection " + this["parentCollectionID"].StringValue + " does not exist");
            }
            XElement stored = Stored(site, element.Name.LocalName, this["CollectionID"].StringValue);
            if (stored != null)
            {
                stored.ReplaceWith(new XElement(element));
            }
            else
            {
                site.Root.Add(new XElement(element));
            }
            connection.Save(site);
        }

        public void Get()
        {
            XElement stored = Stored(connection.Load(), element.Name.LocalName, this["CollectionID"].StringValue);
            if (stored == null)
            {
                throw new SmsException("No stored " + element.Name + " " + this["CollectionID"].StringValue);
            }
            element.ReplaceAll(stored.Attributes(), stored.Nodes());
        }

        public void SetArrayItems(string propertyName, List<IResultObject> items)
        {
            element.Elements(propertyName).Remove();
            foreach (WqlResultObject item in items)
            {
                element.Add(new XElement(propertyName, new XElement(item.element)));
            }
        }

        /// <summary>Instance methods of SMS_Collection: AddMembershipRule and RequestRefresh.</summary>
        public IResultObject ExecuteMethod(string methodName, Dictionary<string, object> inParams)
        {
            if (methodName == "AddMembershipRule")
            {
                element.Add(new XElement("CollectionRules", new XElement(((WqlResultObject)inParams["collectionRule"]).element)));
            }
            else if (methodName == "RequestRefresh")
            {
                // RequestRefresh only records a RefreshRequest element in this stub; the real
                // method asks the site to evaluate the collection's membership again.
                element.Add(new XElement("RefreshRequest", new XAttribute("IncludeSubCollections", inParams["IncludeSubCollections"])));
            }
            else
            {
                throw new SmsException("Unknown method " + methodName);
            }
            Put();
            return Parameters(connection, 0);
        }

        private static XElement Stored(XDocument site, string className, string collectionID)
        {
            return collectionID == null ? null : site.Root.Elements(className)
                .FirstOrDefault(e => (string)e.Attribute("CollectionID") == collectionID);
        }
    }
}
