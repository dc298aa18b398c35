// Small working replacement of the Jira SOAP v2 service (SOAP 1.1, RPC/encoded) on 127.0.0.1:
// login, logout, getIssue, getStatuses and updateIssue, over the users, statuses and issues of
// an XML data file. Changes stay in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace JiraServer
{
    public class JiraSoapServer
    {
        public const string ServicePath = "/rpc/soap/jirasoapservice-v2";

        const string SoapEnvNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string SoapEncNs = "http://schemas.xmlsoap.org/soap/encoding/";
        const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";
        const string XsdNs = "http://www.w3.org/2001/XMLSchema";
        const string ServiceNs = "http://soap.rpc.jira.atlassian.com";
        const string BeansNs = "http://beans.soap.rpc.jira.atlassian.com";

        public JiraSoapServer(string dataFile, TextWriter log)
        {
            mData.Load(dataFile);
            mLog = log;
        }

        public string Url { get; private set; }

        public void Start(int port)
        {
            Url = string.Format("http://127.0.0.1:{0}{1}", port, ServicePath);
            mListener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            mListener.Start();

            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    // Calls are taken and answered one at a time on this single background thread,
                    // so a slow call holds up the next one; a Jira server answers calls
                    // concurrently.
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Handle(context);
            }
        }

        void Handle(HttpListenerContext context)
        {
            if (context.Request.Url.AbsolutePath.TrimEnd('/') != ServicePath)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }

            string method = "?";
            try
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlElement body = FirstElement(request.DocumentElement, "Body");
                XmlElement call = FirstElement(body, null);
                method = call.LocalName;

                Write(context, 200, w =>
                {
                    w.WriteStartElement("ns0", method + "Response", ServiceNs);
                    Invoke(method, call, w);
                    w.WriteEndElement();
                });
            }
            catch (Exception e)
            {
                mLog.WriteLine("{0}: fault: {1}", method, e.Message);
                Write(context, 500, w =>
                {
                    w.WriteStartElement("soapenv", "Fault", SoapEnvNs);
                    w.WriteElementString("faultcode", "soapenv:Server.userException");
                    w.WriteElementString("faultstring", e.Message);
                    w.WriteEndElement();
                });
            }
        }

        void Invoke(string method, XmlElement call, XmlWriter w)
        {
            string returnName = method + "Return";
            lock (mData)
            {
                switch (method)
                {
                    case "login":
                        string user = Param(call, "in0").InnerText;
                        XmlElement account = FindByAttribute(mData.SelectNodes("/jira/user"), "name", user);
                        if (account == null || account.GetAttribute("password") != Param(call, "in1").InnerText)
                            throw new Exception("Invalid username or password.");

                        // A token stays valid here until logout or until the server stops; Jira
                        // also ends a session that has been idle too long, which this stub never
                        // does.
                        string token = Guid.NewGuid().ToString("N");
                        mTokens.Add(token);
                        mLog.WriteLine("login {0}: token {1}", user, token);
                        WriteString(w, returnName, "string", token);
                        return;

                    case "logout":
                        bool known = mTokens.Remove(Param(call, "in0").InnerText);
                        mLog.WriteLine("logout: {0}", known ? "token dropped" : "unknown token");
                        WriteString(w, returnName, "boolean", known ? "true" : "false");
                        return;

                    case "getStatuses":
                        CheckToken(call);
                        XmlNodeList statuses = mData.SelectNodes("/jira/status");
                        mLog.WriteLine("getStatuses: {0} statuses", statuses.Count);
                        w.WriteStartElement(returnName);
                        WriteArrayType(w, "ns1:RemoteStatus", statuses.Count);
                        foreach (XmlElement status in statuses)
                        {
                            w.WriteStartElement("item");
                            w.WriteAttributeString("xsi", "type", XsiNs, "ns1:RemoteStatus");
                            WriteString(w, "id", "string", status.GetAttribute("id"));
                            WriteString(w, "name", "string", status.GetAttribute("name"));
                            WriteString(w, "description", "string", status.GetAttribute("description"));
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                        return;

                    case "getIssue":
                        CheckToken(call);
                        XmlElement issue = FindIssue(Param(call, "in1").InnerText);
                        mLog.WriteLine("getIssue {0}", FirstElement(issue, "key").InnerText);
                        WriteIssue(w, returnName, issue);
                        return;

                    case "updateIssue":
                        CheckToken(call);
                        XmlElement updated = FindIssue(Param(call, "in1").InnerText);
                        foreach (XmlElement item in Items(Param(call, "in2")))
                            Update(updated, item);
                        WriteIssue(w, returnName, updated);
                        return;
                }
            }
            throw new Exception("No such operation: " + method);
        }

        /// <summary>
        /// Sets one RemoteFieldValue on the issue: a custom field by its id, any other field by
        /// its name.
        /// </summary>
        void Update(XmlElement issue, XmlElement fieldValue)
        {
            string id = Resolve(FirstElement(fieldValue, "id")).InnerText;
            List<string> values = new List<string>();
            foreach (XmlElement value in Items(FirstElement(fieldValue, "values")))
                values.Add(value.InnerText);

            XmlElement field;
            if (id.StartsWith("customfield_"))
            {
                field = FindByAttribute(issue.SelectNodes("customField"), "id", id);
                if (field == null)
                    field = (XmlElement)issue.AppendChild(mData.CreateElement("customField"));
                field.RemoveAll();
                field.SetAttribute("id", id);
                foreach (string value in values)
                    field.AppendChild(mData.CreateElement("value")).InnerText = value;
            }
            else
            {
                field = FirstElement(issue, id);
                if (field == null || id == "id" || id == "key")
                    throw new Exception("Field cannot be updated: " + id);
                field.InnerText = string.Join(",", values.ToArray());
            }
            mLog.WriteLine("updateIssue {0}: {1} = {2}", FirstElement(issue, "key").InnerText, id,
                string.Join(",", values.ToArray()).Replace("\r", "\\r").Replace("\n", "\\n"));
        }

        void WriteIssue(XmlWriter w, string name, XmlElement issue)
        {
            w.WriteStartElement(name);
            w.WriteAttributeString("xsi", "type", XsiNs, "ns1:RemoteIssue");
            XmlNodeList customFields = issue.SelectNodes("customField");
            foreach (XmlElement field in issue.SelectNodes("*"))
            {
                // Each other child of the issue element goes out as an xsd:string named after that
                // element, whatever the data file holds; Jira's RemoteIssue has a fixed set of
                // members and sends its dates as xsd:dateTime.
                if (field.LocalName != "customField")
                    WriteString(w, field.LocalName, "string", field.InnerText);
            }

            w.WriteStartElement("customFieldValues");
            WriteArrayType(w, "ns1:RemoteCustomFieldValue", customFields.Count);
            foreach (XmlElement field in customFields)
            {
                XmlNodeList values = field.SelectNodes("value");
                w.WriteStartElement("item");
                w.WriteAttributeString("xsi", "type", XsiNs, "ns1:RemoteCustomFieldValue");
                WriteString(w, "customfieldId", "string", field.GetAttribute("id"));
                w.WriteStartElement("values");
                WriteArrayType(w, "xsd:string", values.Count);
                foreach (XmlElement value in values)
                    WriteString(w, "item", "string", value.InnerText);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }

        void Write(HttpListenerContext context, int status, Action<XmlWriter> writeBody)
        {
            MemoryStream buffer = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter w = XmlWriter.Create(buffer, settings))
            {
                w.WriteStartElement("soapenv", "Envelope", SoapEnvNs);
                w.WriteAttributeString("xmlns", "xsd", null, XsdNs);
                w.WriteAttributeString("xmlns", "xsi", null, XsiNs);
                w.WriteAttributeString("xmlns", "soapenc", null, SoapEncNs);
                w.WriteAttributeString("xmlns", "ns1", null, BeansNs);
                w.WriteStartElement("soapenv", "Body", SoapEnvNs);
                if (status == 200)
                    w.WriteAttributeString("soapenv", "encodingStyle", SoapEnvNs, SoapEncNs);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }

            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = buffer.Length;
            context.Response.OutputStream.Write(buffer.ToArray(), 0, (int)buffer.Length);
            context.Response.Close();
        }

        static void WriteString(XmlWriter w, string name, string xsdType, string value)
        {
            w.WriteStartElement(name);
            w.WriteAttributeString("xsi", "type", XsiNs, "xsd:" + xsdType);
            w.WriteString(value);
            w.WriteEndElement();
        }

        static void WriteArrayType(XmlWriter w, string itemType, int count)
        {
            w.WriteAttributeString("xsi", "type", XsiNs, "soapenc:Array");
            w.WriteAttributeString("soapenc", "arrayType", SoapEncNs, string.Format("{0}[{1}]", itemType, count));
        }

        void CheckToken(XmlElement call)
        {
            // This only checks that the token was issued and not yet logged out. The token is not
            // tied to its user, so any valid token may read or update any issue, whereas Jira also
            // checks the user's permissions on the issue.
            if (!mTokens.Contains(Param(call, "in0").InnerText))
                throw new Exception("User not authenticated yet, or session timed out.");
        }

        XmlElement FindIssue(string key)
        {
            foreach (XmlElement issue in mData.SelectNodes("/jira/issue"))
            {
                if (FirstElement(issue, "key").InnerText == key)
                    return issue;
            }
            throw new Exception("Issue Does Not Exist: " + key);
        }

        static XmlElement Param(XmlElement call, string name)
        {
            XmlElement param = FirstElement(call, name);
            if (param == null)
                throw new Exception("Missing parameter " + name);
            return Resolve(param);
        }

        /// <summary>
        /// The element itself, or the multiRef element that its href="#id" points at.
        /// </summary>
        static XmlElement Resolve(XmlElement element)
        {
            string href = element.GetAttribute("href");
            if (!href.StartsWith("#"))
                return element;

            XmlElement target = FindByAttribute(element.OwnerDocument.SelectNodes("//*[@id]"), "id", href.Substring(1));
            if (target == null)
                throw new Exception("Unresolved reference " + href);
            return target;
        }

        static List<XmlElement> Items(XmlElement array)
        {
            List<XmlElement> items = new List<XmlElement>();
            foreach (XmlNode node in Resolve(array).ChildNodes)
            {
                if (node is XmlElement)
                    items.Add(Resolve((XmlElement)node));
            }
            return items;
        }

        static XmlElement FirstElement(XmlElement parent, string localName)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement && (localName == null || node.LocalName == localName))
                    return (XmlElement)node;
            }
            return null;
        }

        static XmlElement FindByAttribute(XmlNodeList elements, string attribute, string value)
        {
            foreach (XmlElement element in elements)
            {
                if (element.GetAttribute(attribute) == value)
                    return element;
            }
            return null;
        }

        readonly XmlDocument mData = new XmlDocument();
        readonly HashSet<string> mTokens = new HashSet<string>();
        readonly HttpListener mListener = new HttpListener();
        readonly TextWriter mLog;
    }
}
