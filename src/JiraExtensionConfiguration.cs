/*
 * Jira settings loaded from the config file; SoapUrl and TaskUrl are appended to HttpUrl to reach
 * the SOAP service and issue pages.
 */
using System;

namespace Codice.Client.Extension
{
    public class JiraExtensionConfiguration : BaseExtensionConfiguration
    {
        public string SoapUrl = "/rpc/soap/jirasoapservice-v2"; //Version 2 soap url
        public string TaskUrl = "/browse/";
        public string HttpUrl = "";
        public string User = "";
        public string Password = "";
        public string ProjectKey = "";
        public string CustomFieldId = "";
    }
}
