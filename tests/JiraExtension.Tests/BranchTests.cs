/*
 * Checks how the extension turns branch names into task ids, task keys into new-branch settings,
 * and keys into their canonical form, using only a written config and no running server. A config
 * with a single project key yields the number after the branch prefix, while the multi-project key
 * yields whole issue keys. Each test owns a TestSupport, which makes the working folder the
 * extension reads its settings from; Dispose deletes that folder again.
 */
using Xunit;

namespace Codice.Client.Extension.Tests
{
    /// <summary>
    /// Task ids from branches, new branches for tasks and issue keys: no server needed.
    /// </summary>
    public class BranchTests : System.IDisposable
    {
        readonly TestSupport mEnv = new TestSupport();

        /// <summary>
        /// Writes jiraextension.conf first, with branch prefix scm, user dev and password secret,
        /// then creates the extension in that working folder.
        /// </summary>
        JiraExtension Load(string projectKey)
        {
            mEnv.WriteConfig(projectKey, "secret", "");
            return new JiraExtension();
        }

        [Fact]
        public void SingleProjectBranchGivesNumberAfterPrefix()
        {
            JiraExtension extension = Load("PRJ");

            // The prefix is matched regardless of case and after any parent path, as
            // "/main/task/SCM102" giving "102" shows; a branch without the prefix gives null.
            Assert.Equal("101", extension.GetTaskIdForBranch("/main/scm101", "repo"));
            Assert.Equal("102", extension.GetTaskIdForBranch("/main/task/SCM102", "repo"));
            Assert.Null(extension.GetTaskIdForBranch("/main/feature", "repo"));
        }

        [Fact]
        public void MultipleProjectsBranchGivesWholeKey()
        {
            JiraExtension extension = Load(JiraExtension.MultiProjectPrefix);

            // With multiple projects the key is returned whole, whether or not the scm prefix
            // comes first; "/main/scm" with nothing after the prefix gives "scm" itself.
            Assert.Equal("PRJ-12", extension.GetTaskIdForBranch("/main/SCMPRJ-12", "repo"));
            Assert.Equal("ABC-3", extension.GetTaskIdForBranch("/main/ABC-3", "repo"));
            Assert.Equal("scm", extension.GetTaskIdForBranch("/main/scm", "repo"));
        }

        [Fact]
        public void NewBranchForTaskOfTheProject()
        {
            JiraExtension extension = Load("PRJ");

            // "PRJ-12" splits into the configured prefix scm and the numeric id 12.
            PlasticTaskConfiguration[] configurations = extension.GetTaskConfiguration("PRJ-12");
            Assert.Equal("scm", configurations[0].PlasticPrefix);
            Assert.Equal(12, configurations[0].TaskId);

            // A key from another project is refused with its key in the message, and a non-numeric
            // part such as "1x" is refused too.
            Assert.Contains("ABC-12", Assert.Throws<CmExtensionException>(
                () => extension.GetTaskConfiguration("ABC-12")).Message);
            Assert.Throws<CmExtensionException>(() => extension.GetTaskConfiguration("PRJ-1x"));
        }

        [Fact]
        public void KeyLosesLeadingZeroesOfItsNumberOnly()
        {
            Assert.Equal("PRJ-7", JiraExtension.GetKeyWithoutLeadingZeroes("PRJ-007"));
            Assert.Equal("PRJ-100", JiraExtension.GetKeyWithoutLeadingZeroes("PRJ-100"));
            // A key with more than one dash comes back unchanged, zeroes included.
            Assert.Equal("A-B-007", JiraExtension.GetKeyWithoutLeadingZeroes("A-B-007"));
        }

        public void Dispose()
        {
            mEnv.Dispose();
        }
    }
}
