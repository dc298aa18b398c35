using System;
using System.Collections;

using log4net;
using jiraextension.com.atlassian.jira;

namespace Codice.Client.Extension
{
    /// <summary>
    /// Handles interaction with the Jira SOAP Service.
    /// </summary>
    class JiraHandler
    {
        /// <summary>
        /// Lets Logout run DoLogout asynchronously.
        /// </summary>
        private delegate void LogOutHandler();

        /// <summary>
        /// Creates a JiraHandler. Must be called before any other methods of this class.
        /// </summary>
        public JiraHandler(JiraExtensionConfiguration config)
        {
            // Logs in straight away. If that fails the error is only logged and mLogOut stays
            // null, which makes Logout a no-op.
            mConfig = config;
            try
            {
                mHandler = new JiraSoapServiceService();
                mHandler.Url = config.HttpUrl + config.SoapUrl;
                mLog.DebugFormat("Jira: using SOAP URL: {0}", mHandler.Url);
                GetLoginToken();
                mLogOut = new LogOutHandler(DoLogout);
            }
            catch (Exception e)
            {
                mLog.ErrorFormat("JiraExtension: {0}", e.Message);
                mLog.DebugFormat("JiraExtension: stack trace: \r\n{0}", e.StackTrace);
            }
        }

        /// <summary>
        /// Method called when logout.
        /// </summary>
        public void Logout()
        {
            if (mLogOut == null)
                return;

            // BeginInvoke runs DoLogout on a thread-pool thread, so unloading does not wait for
            // the server. EndInvoke is never called, and DoLogout catches its own errors.
            mLogOut.BeginInvoke(null, null);
        }

        private void DoLogout()
        {
            try
            {
                mHandler.logout(mLoginToken);
            }
            catch (Exception e)
            {
                mLog.ErrorFormat("JiraExtension: {0}", e.Message);
                mLog.DebugFormat("JiraExtension: stack trace: \r\n{0}", e.StackTrace);
            }
        }


        /// <summary>
        /// Returns the info for the Jira issue with the specified key.
        /// </summary>
        public PlasticTask GetTaskById(string key)
        {
            // Any failure returns null and causes exactly one new login and one retry. An
            // exception thrown by that login reaches the caller.
            PlasticTask plasticTask = DoGetTaskById(key);

            if (plasticTask != null)
                return plasticTask;

            // Could not get the task by id - probably the password has expired, let's
            // try to re-login
            GetLoginToken();
            return DoGetTaskById(key);
        }
        

        /// <summary>
        /// Retrieves the statuses avaliable in Jira
        /// </summary>
        private RemoteStatus[] GetIssueStatuses()
        {
            try
            {
                mLog.DebugFormat("Retrieving Statuses");
                return mHandler.getStatuses(mLoginToken);
            }
            catch (Exception e)
            {
                mLog.Debug("Error loading Jira statuses: " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// Get avaliable statuses from Jira and place in a hashtable.
        /// </summary>
        private void InitializeStatuses()
        {
            // The statuses are cached after the first non-empty fetch. A failed or empty fetch is
            // tried again on the next call.
            if (mStatuses == null)
            {
                RemoteStatus[] statuses = GetIssueStatuses();
                if (statuses != null && statuses.Length > 0)
                {
                    mStatuses = new Hashtable();
                    foreach(RemoteStatus status in statuses)
                    {
                        if (status == null)
                            continue;
                        
                        mStatuses[status.id] = status;
                    }                    
                }
            }
        }

        /// <summary>
        /// Get a slightly more readable issue status. (Since it is normally an id).
        /// </summary>
        private string GetIssueStatus(string statusId)
        {
            // The three fallback forms show why no name was found: "ID: " means the fetch failed,
            // "ID. " means an unknown id, and "ID " means the entry is not a RemoteStatus.
            InitializeStatuses();
            if (mStatuses == null)
                return "ID: "+statusId;
            
            if (!mStatuses.ContainsKey(statusId))
                return "ID. "+statusId;
            
            RemoteStatus remoteStatus = mStatuses[statusId] as RemoteStatus;
            if (remoteStatus == null)
                return "ID "+statusId;
            
            return remoteStatus.name;
        }

        /// <summary>
        /// Execution of GetTaskById.
        /// </summary>
        /// <param name="key">
        /// Key of Jira issue to retreive.
        /// </param>
        PlasticTask DoGetTaskById(string key)
        {
            try
            {
                mLog.DebugFormat("Retrieving (do-id) issue '{0}'", key);
                // A null issue fails at the first field access. The exception is caught here and
                // null is returned, which triggers the re-login retry.
                RemoteIssue issue = mHandler.getIssue(mLoginToken, key);

                PlasticTask plasticTask = new PlasticTask();
                plasticTask.Id = key;
                plasticTask.Description = issue.description;
                plasticTask.Owner = issue.assignee;
                plasticTask.Status = GetIssueStatus(issue.status);
                plasticTask.Title = issue.summary;

                PlasticRemoteIssue plasticRemoteIssue = new PlasticRemoteIssue(issue);
                ExtensionServices.MapTaskFields(plasticRemoteIssue, plasticTask, mConfig);

                return plasticTask;
            }
            catch (Exception e)
            {
                mLog.ErrorFormat("JiraExtension: {0}", e.Message);
                mLog.DebugFormat("JiraExtension: stack trace: \r\n{0}", e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns the remote issue with the specific key.
        /// </summary>
        /// <param name="key">
        /// Key of issue to retrieve.
        /// </param>
        public RemoteIssue GetRemoteIssue(string key)
        {
            RemoteIssue remoteIssue = DoGetRemoteIssue(key);

            if (remoteIssue != null)
                return remoteIssue;

            // Could not get the remote issue - probably the password has expired, let's
            // try to re-login
            GetLoginToken();
            return DoGetRemoteIssue(key);
        }

        /// <summary>
        /// Execution of GetRemoteIssue.
        /// </summary>
        /// <param name="key">
        /// Key of Remote issue to retreive.
        /// </param>
        RemoteIssue DoGetRemoteIssue(string key)
        {
            RemoteIssue issue = null;
            try
            {
                mLog.DebugFormat("Retrieving (do-rem) issue '{0}'", key);
                issue = mHandler.getIssue(mLoginToken, key);
            }
            catch (Exception e)
            {
                mLog.ErrorFormat("JiraExtension: {0}", e.Message);
                mLog.DebugFormat("JiraExtension: stack trace: \r\n{0}", e.StackTrace);
                return null;
            }

            return issue;
        }

        /// <summary>
        /// Updates the specific values of the specified issue.
        /// </summary>
        /// <param name="key">
        /// Key of the issue to update.
        /// </param>
        /// <param name="values">
        /// Values set for an issue.
        /// </param>
        public void UpdateTask(string key, RemoteFieldValue[] values)
        {
            // Unlike the reads, an update always gets a fresh token first. DoUpdateTask logs its
            // errors and throws them on, so the caller sees a failed update.
            GetLoginToken();
            DoUpdateTask(key, values);
        }

        /// <summary>
        /// Execution of the UpdateTask method.
        /// </summary>
        /// <param name="key">
        /// Key of the issue to update.
        /// </param>
        /// <param name="values">
        /// Values set for an issue.
        /// </param>
        private void DoUpdateTask(string key, RemoteFieldValue[] values)
        {
            try
            {
                mLog.DebugFormat("Updating values for issue '{0}'", key);
                mHandler.updateIssue(mLoginToken, key, values);
            }
            catch (Exception e)
            {
                mLog.ErrorFormat("JiraExtension: {0}", e.Message);
                mLog.DebugFormat("JiraExtension: stack trace: \r\n{0}", e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Will log into Jira to aquire a token.
        /// </summary>
        void GetLoginToken()
        {
            mLog.DebugFormat("Logging into Jira with user {0}", mConfig.User);
            // The configured password is stored encrypted and is decrypted only for this call.
            // Login exceptions are not caught here.
            mLoginToken = mHandler.login(
                mConfig.User, JiraConfigurationPanel.GetDecryptedPassword(mConfig.Password));
        }

        /// <summary>
        /// SOAP connection with Jira Server.
        /// </summary>
        JiraSoapServiceService mHandler;
        /// <summary>
        /// Configuration for Jira.
        /// </summary>
        JiraExtensionConfiguration mConfig = null;
        
        LogOutHandler mLogOut;
        
        /// <summary>
        /// The token stays empty until the first login succeeds.
        /// </summary>
        string mLoginToken = String.Empty;
        Hashtable mStatuses = null;

        private static readonly ILog mLog = LogManager.GetLogger("extensions");
    }
}
