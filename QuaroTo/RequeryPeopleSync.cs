/*
 * Keeps people lists current. RequeryPeopleSync calls subscribed RequeryPeopleDelegate handlers
 * when a person changes, and it holds one background loader, AsyncRequeryPeople, per role mask.
 * Each loader moves between Dirty, Working and Clean under lock(this). Start launches a thread
 * only when the loader is Dirty, and Work loads the people in the role and sets Clean.
 * RaiseDirtyIfClean sends a Clean loader back to Dirty, and Requery calls it before notifying
 * handlers, so a loader started afterwards reloads instead of keeping its old items.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Threading;
using WelleFen;
using WellaRia;

namespace QuaroTo
{
    public class RequeryPeopleSync
    {
        #region Fields (2)

        private Hashtable m_oAsyncRequeryHash = new Hashtable();
        private ArrayList m_oSync = new ArrayList();

        #endregion Fields

        #region Constructors (1)

        public RequeryPeopleSync() { }

        #endregion Constructors

        #region Methods (6)

        // Public Methods (5)

        public AsyncRequeryPeople AsyncRequeryHash(string connectionString, PersonRoleEnum roleMask)
        {
            // Returns one loader per role mask. The connection string is used only when a loader
            // is first created, so a later call with a different string gets the existing loader.
            AsyncRequeryPeople result;
            if (m_oAsyncRequeryHash.Contains(roleMask))
                result = (AsyncRequeryPeople)m_oAsyncRequeryHash[roleMask];
            else
            {
                result = new AsyncRequeryPeople(connectionString, roleMask);
                m_oAsyncRequeryHash[roleMask] = result;
            }
            return result;
        }

        public void Clear()
        {
            // Working loaders are aborted before the table is emptied; loaders in any other state
            // are simply dropped.
            foreach (PersonRoleEnum key in m_oAsyncRequeryHash.Keys)
            {
                AsyncRequeryPeople ar = (AsyncRequeryPeople)m_oAsyncRequeryHash[key];
                if (ar.State == AsyncRequeryPeopleStateEnum.Working) ar.Abort();
            }
            m_oAsyncRequeryHash.Clear();
        }

        public void RaiseDirtyIfClean()
        {
            // Only Clean loaders change. Working and Dirty ones are left as they are.
            AsyncRequeryPeople[] asyncRequeryPeople = new AsyncRequeryPeople[m_oAsyncRequeryHash.Count];
            m_oAsyncRequeryHash.Values.CopyTo(asyncRequeryPeople, 0);

            foreach (AsyncRequeryPeople async in asyncRequeryPeople)
                async.RaiseDirtyIfClean();
        }

        public void Subscribe(RequeryPeopleDelegate fnRequery)
        {
            // Delegates are compared by target and method, so a new delegate for the same handler
            // counts as already subscribed.
            if (!m_oSync.Contains(fnRequery))
                m_oSync.Add(fnRequery);
        }

        public void Unsubscribe(RequeryPeopleDelegate fnRequery)
        {
            if (m_oSync.Contains(fnRequery))
                m_oSync.Remove(fnRequery);
        }

        /// <summary>
        /// Tells every subscriber except the one that made the change which person was added,
        /// changed or deleted. The loaded lists are marked dirty first, so they load the change.
        /// </summary>
        public void Requery(RequeryPeopleDelegate exception, RequeryPeopleReasonEnum reason, ListItem person)
        {
            RaiseDirtyIfClean();
            // The list is copied before looping, as a subscriber may subscribe while it is called.
            foreach (RequeryPeopleDelegate fnRequery in m_oSync.ToArray())
            {
                if (fnRequery != exception)
                    fnRequery(reason, person);
            }
        }

        #endregion Methods
    }

    public class AsyncRequeryPeople
    {
        #region Fields (3)

        // These fields are protected by "lock(this){}"
        private AsyncRequeryPeopleStateEnum m_iState = AsyncRequeryPeopleStateEnum.Dirty;

        // private members
        private string m_tConnectionString;

        private PersonRoleEnum m_iRoleMask;
        /// <summary>
        /// Items holds the result of the last successful load, and Exception holds the last failure
        /// other than an abort.
        /// </summary>
        public WellaRia.PersonListItem[] Items;
        public Exception Exception = null;
        private Thread m_oThread;

        #endregion Fields

        #region Properties (1)

        public AsyncRequeryPeopleStateEnum State
        {
            get
            {
                AsyncRequeryPeopleStateEnum result;
                lock (this)
                {
                    result = m_iState;
                }
                return result;
            }
        }

        #endregion Properties

        #region Constructors (1)

        internal AsyncRequeryPeople(string connectionString, PersonRoleEnum roleMask)
        {
            m_tConnectionString = connectionString;
            m_iRoleMask = roleMask;
        }

        #endregion Constructors

        #region Methods (6)

        // Public Methods (3)

        public void Abort()
        {
            // Only a thread whose state is exactly Running is aborted. A thread waiting in Sleep
            // or in a blocking call reports another state and is left to finish.
            if (m_oThread != null && m_oThread.ThreadState == ThreadState.Running)
                m_oThread.Abort();
        }

        public void Start()
        {
            // Nothing starts while the loader is Working or Clean. A Clean loader must first be
            // marked Dirty to reload.
            if (State == AsyncRequeryPeopleStateEnum.Dirty)
            {
                m_oThread = new Thread(new ThreadStart(this.Work));
                m_oThread.Start();
            }
        }

        // Internal Methods (2)

        internal void RaiseDirtyIfClean()
        {
            lock (this)
            {
                if (m_iState == AsyncRequeryPeopleStateEnum.Clean) m_iState = AsyncRequeryPeopleStateEnum.Dirty;
            }
        }

        /// <summary>
        /// Runs on the worker thread. The fields are copied under the lock and the state is set to
        /// Working; the database is then read without the lock, so State stays readable during the
        /// load.
        /// </summary>
        internal void Work()
        {
            string connectionString;
            PersonRoleEnum m_iRoleMask;

            try
            {
                lock (this)
                {
                    this.m_iState = AsyncRequeryPeopleStateEnum.Working;
                    m_iRoleMask = this.m_iRoleMask;
                    connectionString = this.m_tConnectionString;
                }
                PersonFilterAlt filter = PersonFilterAlt.AllInRole(m_iRoleMask);
                WellaRia.PersonListItem[] items = null;
                SqlConnection oDatabase = Data.OpenConnection(connectionString);
                try
                {
                    // Allows up to five attempts. SQL Server error 1205, raised when the query is
                    // chosen as a deadlock victim, waits 500 ms and tries again. Any other SQL
                    // error is rethrown to the outer catch.
                    for (int i = 5; items == null && i > 0; i--)
                    {
                        try
                        {
                            items = filter.List(oDatabase);
                        }
                        catch (SqlException exception)
                        {
                            if (exception.Number == 1205 && i > 0)
                            {
                                Thread.Sleep(500);
                                continue;
                            }
                            throw;
                        }
                    }
                }
                finally
                {
                    if (oDatabase != null) oDatabase.Dispose();
                }

                // Items and Clean are set together under the lock, so a reader never sees Clean
                // alongside the previous list.
                lock (this)
                {
                    Items = items;
                    this.m_iState = AsyncRequeryPeopleStateEnum.Clean;
                }
            }
            catch (Exception x)
            {
                // An abort is not stored as Exception. Any failure returns the state to Dirty so a
                // later Start can retry, and Items keeps its previous list.
                lock (this)
                {
                    if (!(x is ThreadAbortException))
                        Exception = x;
                    m_iState = AsyncRequeryPeopleStateEnum.Dirty;
                }
            }
        }

        #endregion Methods
    }
}
