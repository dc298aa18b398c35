/*
 * Wraps five remote SOAP operations and declares the data shapes they send and receive. Each
 * operation method packs its arguments into an object array in parameter order, hands it to the
 * inherited Invoke with the operation's name, and casts element 0 of the reply array to its return
 * type. The other classes map by their SoapType names onto encoded types in the beans namespace.
 * Chains such as AbstractRemoteEntity, AbstractNamedRemoteEntity, AbstractRemoteConstant and
 * RemoteStatus share their id and name fields down the chain. SoapInclude attributes on base
 * classes list the subclasses, so the serializer can read a subtype-tagged value into a field or
 * array declared with the base type.
 */
namespace jiraextension.com.atlassian.jira
{
   /// <summary>
   /// SOAP client of the Jira SOAP v2 service (RPC/encoded), with the calls the extension makes.
   /// </summary>
   [System.Web.Services.WebServiceBindingAttribute(Name = "jirasoapservice-v2SoapBinding", Namespace = "http://soap.rpc.jira.atlassian.com")]
   public partial class JiraSoapServiceService : System.Web.Services.Protocols.SoapHttpClientProtocol
   {
      /// <summary>
      /// RPC style puts the request and response wrappers in this namespace, and the return
      /// attribute names the reply part, loginReturn, that Invoke places in results[0]; if either
      /// differs from what the server sends, the reply cannot be read into the result.
      /// </summary>
      [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://soap.rpc.jira.atlassian.com", ResponseNamespace = "http://soap.rpc.jira.atlassian.com")]
      [return: System.Xml.Serialization.SoapElementAttribute("loginReturn")]
      public string login(string in0, string in1)
      {
         // Invoke finds this method's attributes by the name string, so the string must change
         // together with the method name; the array must follow the parameter order, because in0
         // and in1 are serialized by position.
         object[] results = this.Invoke("login", new object[] { in0, in1 });
         // results[0] is the only return value; a SOAP fault surfaces as an exception from Invoke
         // before this cast runs.
         return ((string)(results[0]));
      }

      [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://soap.rpc.jira.atlassian.com", ResponseNamespace = "http://soap.rpc.jira.atlassian.com")]
      [return: System.Xml.Serialization.SoapElementAttribute("logoutReturn")]
      public bool logout(string in0)
      {
         // Same pattern with one argument; the cast unboxes the logoutReturn value to bool.
         object[] results = this.Invoke("logout", new object[] { in0 });
         return ((bool)(results[0]));
      }

      [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://soap.rpc.jira.atlassian.com", ResponseNamespace = "http://soap.rpc.jira.atlassian.com")]
      [return: System.Xml.Serialization.SoapElementAttribute("getIssueReturn")]
      public RemoteIssue getIssue(string in0, string in1)
      {
         // The serializer builds the RemoteIssue from the encoded reply, including its nested
         // version, component and custom field arrays.
         object[] results = this.Invoke("getIssue", new object[] { in0, in1 });
         return ((RemoteIssue)(results[0]));
      }

      [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://soap.rpc.jira.atlassian.com", ResponseNamespace = "http://soap.rpc.jira.atlassian.com")]
      [return: System.Xml.Serialization.SoapElementAttribute("getStatusesReturn")]
      public RemoteStatus[] getStatuses(string in0)
      {
         // The reply is an encoded array; each element deserializes as RemoteStatus, which
         // inherits id, name, description and icon.
         object[] results = this.Invoke("getStatuses", new object[] { in0 });
         return ((RemoteStatus[])(results[0]));
      }

      [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://soap.rpc.jira.atlassian.com", ResponseNamespace = "http://soap.rpc.jira.atlassian.com")]
      [return: System.Xml.Serialization.SoapElementAttribute("updateIssueReturn")]
      public RemoteIssue updateIssue(string in0, string in1, RemoteFieldValue[] in2)
      {
         // in2 is sent as an encoded array of RemoteFieldValue in third position, after the two
         // string arguments; the server's reply is returned as a fresh RemoteIssue rather than the
         // caller's objects.
         object[] results = this.Invoke("updateIssue", new object[] { in0, in1, in2 });
         return ((RemoteIssue)(results[0]));
      }
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteComment", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteComment
   {
      public string author;

      public string body;

      /// <summary>
      /// DateTime is a value type, so if the reply leaves this element out the field keeps
      /// default(DateTime) instead of null; the same holds for updated.
      /// </summary>
      public System.DateTime created;

      public string groupLevel;

      public string id;

      public string roleLevel;

      public string updateAuthor;

      public System.DateTime updated;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteRoleActor", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteRoleActor
   {
      public string descriptor;

      public string parameter;

      /// <summary>
      /// Each actor carries its role as a nested object and its members as the users array.
      /// </summary>
      public RemoteProjectRole projectRole;

      public string type;

      public RemoteUser[] users;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteProjectRole", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteProjectRole
   {
      public string description;

      /// <summary>
      /// A long value, unlike the string ids on AbstractRemoteEntity subclasses, so role ids and
      /// entity ids can't be compared directly.
      /// </summary>
      public long id;

      public string name;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteEntity", "http://beans.soap.rpc.jira.atlassian.com")]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteGroup))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteUser))]
   public partial class RemoteEntity
   {
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteUser", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteUser : RemoteEntity
   {
      public string email;

      public string fullname;

      public string name;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteGroup", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteGroup : RemoteEntity
   {
      public string name;

      /// <summary>
      /// The members of the group come inline with it, so one group reply can hold many RemoteUser
      /// objects.
      /// </summary>
      public RemoteUser[] users;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteRoleActors", "http://beans.soap.rpc.jira.atlassian.com")]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteProjectRoleActors))]
   public partial class RemoteRoleActors
   {
      /// <summary>
      /// The SoapInclude on this class lets a value tagged as RemoteProjectRoleActors arrive where
      /// this type is declared, so callers type-test to reach the extra project field.
      /// </summary>
      public RemoteProjectRole projectRole;
      public RemoteRoleActor[] roleActors;
      public RemoteUser[] users;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteProjectRoleActors", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteProjectRoleActors : RemoteRoleActors
   {
      /// <summary>
      /// The only field added to the inherited role, actor and user fields.
      /// </summary>
      public RemoteProject project;
   }

   [System.Xml.Serialization.SoapTypeAttribute("AbstractRemoteEntity", "http://beans.soap.rpc.jira.atlassian.com")]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteAttachment))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteIssue))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteVersion))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(AbstractNamedRemoteEntity))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteFilter))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteField))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(AbstractRemoteConstant))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteStatus))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteIssueType))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteResolution))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemotePriority))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteProject))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteNamedObject))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteComponent))]
   public abstract partial class AbstractRemoteEntity
   {
      /// <summary>
      /// The single field shared by every subclass listed above; the class is abstract, so every
      /// value read into it must carry a concrete subtype tag.
      /// </summary>
      public string id;
   }

   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteNamedObject))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteIssueType))]
   [System.Xml.Serialization.SoapTypeAttribute("AbstractNamedRemoteEntity", "http://beans.soap.rpc.jira.atlassian.com")]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteFilter))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteField))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(AbstractRemoteConstant))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteStatus))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteProject))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteResolution))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemotePriority))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteVersion))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteComponent))]
   public abstract partial class AbstractNamedRemoteEntity : AbstractRemoteEntity
   {
      /// <summary>
      /// Inherited by projects, versions, components, filters, fields, named objects and the
      /// constant types, so all of them expose both id and name.
      /// </summary>
      public string name;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteProject", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteProject : AbstractNamedRemoteEntity
   {
      public string description;
      /// <summary>
      /// Declared as RemoteScheme; because that class includes RemotePermissionScheme, a value
      /// tagged with the subtype may deserialize as one here too.
      /// </summary>
      public RemoteScheme issueSecurityScheme;
      public string key;
      public string lead;
      public RemoteScheme notificationScheme;
      public RemotePermissionScheme permissionScheme;
      public string projectUrl;
      public string url;
   }

   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemotePermissionScheme))]
   [System.Xml.Serialization.SoapTypeAttribute("RemoteScheme", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteScheme
   {
      public string description;
      public long id;
      public string name;
      public string type;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemotePermissionScheme", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemotePermissionScheme : RemoteScheme
   {
      /// <summary>
      /// Each mapping pairs one permission with the entities granted it.
      /// </summary>
      public RemotePermissionMapping[] permissionMappings;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemotePermissionMapping", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemotePermissionMapping
   {
      public RemotePermission permission;
      /// <summary>
      /// Declared with the base type RemoteEntity, so each element comes back as a RemoteUser or
      /// RemoteGroup according to its tag; callers must type-test to read name or users.
      /// </summary>
      public RemoteEntity[] remoteEntities;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemotePermission", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemotePermission
   {
      public string name;
      /// <summary>
      /// The permission's value is a long here, while its label is the separate name string.
      /// </summary>
      public long permission;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteAttachment", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteAttachment : AbstractRemoteEntity
   {
      public string author;
      public System.DateTime created;
      public string filename;
      /// <summary>
      /// A long, so file sizes beyond the int range are carried intact.
      /// </summary>
      public long filesize;
      public string mimetype;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteIssue", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteIssue : AbstractRemoteEntity
   {
      /// <summary>
      /// Version and component lists are object arrays, while status, priority, type and resolution
      /// below are plain strings.
      /// </summary>
      public RemoteVersion[] affectsVersions;
      public string assignee;
      public string[] attachmentNames;
      public RemoteComponent[] components;
      public System.DateTime created;
      /// <summary>
      /// Extra fields arrive as pairs of customfieldId and a string array, so even a one-valued
      /// field is read at values[0].
      /// </summary>
      public RemoteCustomFieldValue[] customFieldValues;
      public string description;
      /// <summary>
      /// Like the other DateTime fields, an absent due date reads back as default(DateTime), so
      /// callers cannot tell it from a real date by null checks.
      /// </summary>
      public System.DateTime duedate;
      public string environment;
      public RemoteVersion[] fixVersions;
      public string key;
      public string priority;
      public string project;
      public string reporter;
      public string resolution;
      public string status;
      public string summary;
      public string type;
      public System.DateTime updated;
      /// <summary>
      /// A value type, so a missing element reads as 0.
      /// </summary>
      public long votes;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteVersion", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteVersion : AbstractNamedRemoteEntity
   {
      /// <summary>
      /// archived and released are bools, so both default to false when the reply omits them.
      /// </summary>
      public bool archived;
      public System.DateTime releaseDate;
      public bool released;
      public long sequence;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteComponent", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteComponent : AbstractNamedRemoteEntity
   {
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteCustomFieldValue", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteCustomFieldValue
   {
      /// <summary>
      /// key and values travel with the id; values keeps the order the server sent.
      /// </summary>
      public string customfieldId;
      public string key;
      public string[] values;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteFilter", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteFilter : AbstractNamedRemoteEntity
   {
      public string author;
      public string description;
      public string project;
      /// <summary>
      /// Carried as a string, so any markup inside it is escaped in the envelope and arrives as
      /// text.
      /// </summary>
      public string xml;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteField", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteField : AbstractNamedRemoteEntity
   {
   }

   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteIssueType))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteResolution))]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemotePriority))]
   [System.Xml.Serialization.SoapTypeAttribute("AbstractRemoteConstant", "http://beans.soap.rpc.jira.atlassian.com")]
   [System.Xml.Serialization.SoapIncludeAttribute(typeof(RemoteStatus))]
   public abstract partial class AbstractRemoteConstant : AbstractNamedRemoteEntity
   {
      public string description;
      /// <summary>
      /// Shared by status, issue type, resolution and priority through AbstractRemoteConstant.
      /// </summary>
      public string icon;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteStatus", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteStatus : AbstractRemoteConstant
   {
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteIssueType", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteIssueType : AbstractRemoteConstant
   {
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteResolution", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteResolution : AbstractRemoteConstant
   {
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemotePriority", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemotePriority : AbstractRemoteConstant
   {
      /// <summary>
      /// Only priority adds a field beyond the constant's description and icon.
      /// </summary>
      public string color;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteNamedObject", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteNamedObject : AbstractNamedRemoteEntity
   {
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteConfiguration", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteConfiguration
   {
      public bool allowAttachments;
      /// <summary>
      /// The field name is spelled exactly as given, since the serializer matches field names to
      /// element names; the default false is used for any flag the reply leaves out.
      /// </summary>
      public bool allowExternalUserManagment;
      public bool allowIssueLinking;
      public bool allowSubTasks;
      public bool allowTimeTracking;
      public bool allowUnassignedIssues;
      public bool allowVoting;
      public bool allowWatching;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteFieldValue", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteFieldValue
   {
      /// <summary>
      /// One entry of the updateIssue array: the id picks the field and values holds its new
      /// content.
      /// </summary>
      public string id;
      /// <summary>
      /// Always an array, so a single value is sent as a one-element array, e.g. new[] { "x" }.
      /// </summary>
      public string[] values;
   }

   [System.Xml.Serialization.SoapTypeAttribute("RemoteServerInfo", "http://beans.soap.rpc.jira.atlassian.com")]
   public partial class RemoteServerInfo
   {
      public string baseUrl;
      /// <summary>
      /// buildDate defaults to default(DateTime) when absent; the other members are strings and
      /// stay null in that case.
      /// </summary>
      public System.DateTime buildDate;
      public string buildNumber;
      public string edition;
      public string version;
   }
}
