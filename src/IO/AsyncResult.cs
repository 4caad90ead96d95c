/*
 * Implements IAsyncResult as four plain settable properties over private fields, with no locking
 * and no derived state, so whatever code finishes an operation must set IsCompleted and
 * AsyncWaitHandle itself.
 */
using System;
using System.Threading;

namespace Lormerio.IO
{
	public class AsyncResult: IAsyncResult
	{
		private Object m_state;
		/// <summary>
		/// Stays null until assigned; nothing here creates or signals a handle.
		/// </summary>
		private WaitHandle m_waitHandle;
		private Boolean m_completedSynchronously;
		private Boolean m_isCompleted;


		public Object AsyncState
		{
			get
			{
				return m_state;
			}
			set
			{ 
				m_state = value;
			}
		}


		public Boolean CompletedSynchronously
		{
			get 
			{
				return m_completedSynchronously;
			}
			set
			{
				m_completedSynchronously = value;
			}
		}


		public WaitHandle AsyncWaitHandle
		{
			get 
			{
				return m_waitHandle;
			}

			set
			{
				m_waitHandle = value;
			}
		}


		public Boolean IsCompleted
		{
			get
			{
				return m_isCompleted;
			}

			set
			{
				m_isCompleted = value;
			}
		}
	}
}
