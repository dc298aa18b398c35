// Stand-in for the host client's extension API: the data types that the extension and the
// host pass to each other, with only the members that src/ uses.
using System;

namespace Codice.Client.Extension
{
    [Flags]
    public enum ExtensionCapabilities
    {
        AddButtons = 1,
        DisplayTaskStatus = 2,
        LogTaskOnCheckin = 4
    }

    public class PlasticTask
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Owner { get; set; }
        public string Status { get; set; }
    }

    public class PlasticTaskConfiguration
    {
        public string PlasticPrefix;
        public long TaskId;
    }

    public class PlasticItem
    {
        public string Name;
    }

    public class PlasticChangeset
    {
        public long Id;
        public string Owner;
        public string Repository;
        public string Comment;
        public DateTime Date;
        public PlasticItem[] Items;
    }

    public class CmExtensionException : Exception
    {
        public CmExtensionException(string key) : base(key)
        {
        }

        public CmExtensionException(string key, string value)
            : base(string.Format("{0}: {1}", key, value))
        {
        }
    }

    public interface ITestConnection
    {
        void TestConnection(BaseExtensionConfiguration config);
    }
}
