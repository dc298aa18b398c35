// Stand-in for the host client's extension API: the services the host offers its extensions.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Codice.Client.Extension
{
    public static class ExtensionServices
    {
        /// <summary>
        /// Reads an extension's XML settings file from the host's configuration folder, the
        /// working folder. fileFound is false and the result null when there is no such file.
        /// </summary>
        public static object LoadConfig(string configFile, Type configType, out bool fileFound)
        {
            string path = Path.Combine(Environment.CurrentDirectory, configFile);
            fileFound = File.Exists(path);
            if (!fileFound)
                return null;

            using (StreamReader reader = new StreamReader(path))
                return new XmlSerializer(configType).Deserialize(reader);
        }

        public static void SaveConfig(string configFile, BaseExtensionConfiguration config)
        {
            string path = Path.Combine(Environment.CurrentDirectory, configFile);
            using (StreamWriter writer = new StreamWriter(path))
                new XmlSerializer(config.GetType()).Serialize(writer, config);
        }

        /// <summary>
        /// The last segment of a full branch name: "/main/scm101" gives "scm101".
        /// </summary>
        public static string GetTaskNameFromBranch(string fullBranchName)
        {
            return fullBranchName.Substring(fullBranchName.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// Copies onto the task each value that config.TaskFieldMappings maps. A path is a chain
        /// of members separated by dots, each optionally indexed: "customFieldValues[10010]".
        /// A path that reads null leaves the task field as it was.
        /// </summary>
        public static void MapTaskFields(object source, PlasticTask task, BaseExtensionConfiguration config)
        {
            if (config.TaskFieldMappings == null)
                return;

            foreach (string mapping in config.TaskFieldMappings)
            {
                int equals = mapping.IndexOf('=');
                object value = source;
                foreach (string step in mapping.Substring(equals + 1).Trim().Split('.'))
                    value = ReadStep(value, step);

                if (value != null)
                    typeof(PlasticTask).GetProperty(mapping.Substring(0, equals).Trim())
                        .SetValue(task, value.ToString(), null);
            }
        }

        static object ReadStep(object target, string step)
        {
            if (target == null)
                return null;

            int bracket = step.IndexOf('[');
            string name = bracket == -1 ? step : step.Substring(0, bracket);

            object value;
            PropertyInfo property = target.GetType().GetProperty(name);
            FieldInfo field = target.GetType().GetField(name);
            if (property != null)
                value = property.GetValue(target, null);
            else
                value = field != null ? field.GetValue(target) : null;

            if (bracket == -1 || value == null)
                return value;

            PropertyInfo indexer = value.GetType().GetProperty("Item");
            object index = Convert.ChangeType(step.Substring(bracket + 1, step.Length - bracket - 2),
                indexer.GetIndexParameters()[0].ParameterType);
            return indexer.GetValue(value, new object[] { index });
        }
    }
}
