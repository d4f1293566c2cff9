using System;
using System.Collections;
using System.Threading;
using MILEDEX.RennodexErrors;

namespace MILEDEX.ViewLibrary
{
	/// <summary>
	/// Det danska namnet är Feläterhämtningshanterare. Skall som ordet säger
	/// ta hand om alla fel.
	/// </summary>
	public class ErrorHandler
	{

		/// <summary>
		/// Called on a thread-pool thread, never on the thread that reported the error, so UI
		/// handlers must marshal to the UI thread.
		/// </summary>
		public RennodexErrorDelegate OnRennodexError;

        /// <summary>
        /// Ties the first error to the thread that reported it. The handler keeps at most one such
        /// entry per thread.
        /// </summary>
        class ErrorContainer
        {
            internal RennodexError theError;
            internal Thread theThread;
        }

        class ThreadCallContainer
        {
            RennodexErrorDelegate _delegate;
            RennodexError _error;
            public ThreadCallContainer(RennodexErrorDelegate aDelegate, RennodexError anError)
            {
                _delegate = aDelegate;
                _error = anError;
            }
            public void Call(Object state)
            {
                _delegate.Invoke(_error);
            }
        }

        /// <summary>
        /// Limits the history on the first error. Any error that would go past the limit is
        /// dropped.
        /// </summary>
        private const int MAXIMUM_NUMBER_OF_SUBSEQUENT_ERRORS = 10;

        /// <summary>
        /// Plain ArrayList, read and changed from every thread that reports errors, so access is
        /// made under a lock on the list itself.
        /// </summary>
        private ArrayList _initialErrors = new ArrayList();

        // returnera felet som förleden hände i denna tråden. Detta bomber om null returneras.
        private RennodexError GetErrorForThread()
        {
            // Linear search by thread identity. Returns null when this thread has no pending
            // error.
            foreach (ErrorContainer anErrorInfo in _initialErrors)
            {
                if (Thread.CurrentThread == anErrorInfo.theThread)
                {
                    return anErrorInfo.theError;
                }
            }
            return null;
        }

        // returnera felet som förleden hände i denna tråden. Detta bomber om null returneras.
        private ErrorContainer GetErrorContainerForThread()
        {
            foreach (ErrorContainer anErrorInfo in _initialErrors)
            {
                if (Thread.CurrentThread == anErrorInfo.theThread)
                {
                    return anErrorInfo;
                }
            }
            return null;
        }

		// privat konstruktor ej singleton enligt Gof

		private ErrorHandler()
		{
		}
		static ErrorHandler uniqueInstance;
		/// <summary>
		/// Created lazily on first use and without a lock.
		/// </summary>
		public static ErrorHandler GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new ErrorHandler();
			}
			return uniqueInstance;
		}

		/// <summary>
		/// Förmedla felbudskap. Försvinner felet raderas alla historiska subfel.
		/// Det får bara vara ett aktivt fel pågående samtidigt.
		/// </summary>
		/// <param name="anError">Det inträffade felet.</param>
		/// <param name="issuer">Den som signalerat felet.</param>
		/// <param name="issuerCode">Felkoden som issuer använt vid signaleringen.</param>
		/// <remarks>Försvinner felet raderas alla historiska subfel.
		/// Det får bara vara ett aktivt fel pågående samtidigt. Felanmälan till
		/// eventuell lyssnare görs genom att käda trådar spawnas. Exekveringen
		/// som sker i tråden spawnad i felbsignalerande tråden sköts skall vara lugn
		/// elleräd göra så kort som möjligt för att inte ta runtime från funktionen som sänkt
		/// signalen. Till exempel skall inkommunikation med droid undvikas som
		/// ju kan leda till irutitioneli vakna för brukare att ta emot om Rennodex är på väg bort.
		/// </remarks>
		public void AddErrorReport(RennodexError anError, object issuer, int issuerCode = 0)
		{
            lock (_initialErrors)
            {
            // The error is stamped with the issuer before any comparison, because Equals and
            // IssuedBy read these fields.
            anError.Issuer = issuer;
            anError.IssuerCode = issuerCode;
            RennodexError thisError = GetErrorForThread();
            // The first error on a thread becomes the root entry. Later errors become its history.
            if (thisError == null)
            {
                thisError = anError;
                ErrorContainer anErrorContainer = new ErrorContainer();
                anErrorContainer.theError = anError;
                anErrorContainer.theThread = Thread.CurrentThread;
                _initialErrors.Add(anErrorContainer);
            }
            else
            {
                // kolla om det nya felet redan finns i historiken. I så fall skall det inte läggas till.
                RennodexError topError = thisError;
                // A new error is compared only with the last one recorded, so A, B, A keeps both A
                // entries but A, A keeps one.
                if (thisError.SubsequentErrors.Count > 0)
                {
                    topError = thisError.SubsequentErrors[(thisError.SubsequentErrors.Count - 1)] as RennodexError;
                }

                if (!topError.Equals(anError) && thisError.SubsequentErrors.Count < MAXIMUM_NUMBER_OF_SUBSEQUENT_ERRORS)
                {
                    thisError.SubsequentErrors.Add(anError);
                }
            }

            // anmäl felet till registrarades
            if (anError.ErrorLevel != ErrorLevelEnumeration.NoError &&
                OnRennodexError != null)
            {
                // Ta bort felinformationen i den här tråden
                _initialErrors.Remove(GetErrorContainerForThread());
                // anmäl i parallell tråd
                ThreadPool.QueueUserWorkItem(
                    new WaitCallback((new ThreadCallContainer(OnRennodexError, thisError)).Call));
            }
            }
		}

		/// <summary>
		/// recoverFromError berättar om det fel som issuer hade problem med
		/// är glömt och trådens ärendeport tömd. Returnerar sant om felet
		/// var relaterat till issuer. Returnerar falskt om felet var relaterat
		/// någon annan. Sker ingen exception av issuers recovery rutin (sker inom try),
		/// raderas felet automatiskt vid återkomst till den som signalerade felet.
		/// </summary>
		/// <param name="anErrorIssuer">Objektet som felet skall vara signalerat ifrån.</param>
		/// <param name="anIssuerCode">Felkoden som skall vara angiven.</param>
		/// <returns>Returnerar falskt om felet inte relateras till issuer och issuer Code</returns>
		public bool RecoverFromError(object anErrorIssuer, int anIssuerCode)
		{
            lock (_initialErrors)
            {
            // Clears the entry only when the root error came from this issuer and code. A later
            // error in the history does not count.
            RennodexError thisError = GetErrorForThread();
            if (thisError != null && thisError.IssuedBy(anErrorIssuer, anIssuerCode))
			{
				_initialErrors.Remove(GetErrorContainerForThread());
				return true;
			}
			return false;
            }
		}

		public bool InErrorMode()
		{
			// True while any thread has an error that has not been reported or recovered.
			return _initialErrors.Count > 0;
		}
	}
}
