/*
 * Defines small exception and event-argument types: an exception whose text is only its message,
 * event args carrying a bool or an int, and a not-found exception recording an object name and ID,
 * the ID kept as a string whichever constructor is used.
 */
using System;

namespace WelleFen
{
	public class FriendlyException : ApplicationException
	{
		public FriendlyException(string p_tMessage) : base(p_tMessage)
		{
		}
		/// <summary>
		/// Returns only the message, without type name or stack trace.
		/// </summary>
		public override string ToString()
		{
			return Message;
		}// ToString
	}//FriendlyException

	public class BoolEventArgs : EventArgs
	{
      public bool Result;
	}

	public class IntEventArgs : EventArgs
	{
		public int ID;
	}

    public class ObjectNotFoundException : ApplicationException
    {
        private string m_tObjectName;
        private string m_tObjectID;
        public ObjectNotFoundException(string p_tObjectName, string p_tObjectID)
         : base()
        {
            m_tObjectName = p_tObjectName;
            m_tObjectID = p_tObjectID;
        }

        public ObjectNotFoundException(string p_tObjectName, int p_iObjectID)
          : base()
        {
            m_tObjectName = p_tObjectName;
            m_tObjectID = p_iObjectID.ToString();
        }

        public string ObjectName
        {
            get { return m_tObjectName; }
        }

        public string ObjectID
        {
            get { return m_tObjectID; }
        }

        /// <summary>
        /// For ("Account", 7) this starts "Object Account with UID 7 was not found. ", followed by
        /// the base exception text.
        /// </summary>
        public override string ToString()
        {
            return "Object " + m_tObjectName + " with UID " + m_tObjectID + " was not found. " +
                    base.ToString();
        }// ToString
	}//ObjectNotFoundException
}
