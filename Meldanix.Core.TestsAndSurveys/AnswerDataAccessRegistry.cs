/*
 * Keeps one lazily created, process-wide registry that hands out the answer data access factory,
 * which Answer.Save uses through Instance.GetService().Create(...).Save. A factory passed to
 * InitializeFactory stays in place until the next call. Without one, or after passing null,
 * GetService returns a new AnswerDataAccessFactory on each call.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
   public class AnswerDataAccessRegistry
   {
      #region Static properties

      static System.Lazy<AnswerDataAccessRegistry> _instance =
         new Lazy<AnswerDataAccessRegistry>(() =>
         {
            return new AnswerDataAccessRegistry();
         });

      public static AnswerDataAccessRegistry Instance
      {
         get { return _instance.Value; }
      }

      #endregion

      #region Constructors

      private AnswerDataAccessRegistry()
      { }

      #endregion

      #region Information

      #endregion

      #region Operations

      public void InitializeFactory(IAnswerDataAccessFactory factory)
      {
         _factory = factory;
      }

      /// <summary>
      /// Gets the answer data access factory.
      /// </summary>
      /// <returns>
      /// Implementation of <see langword="IAnswerDataAccessFactory"/>.
      /// </returns>
      internal IAnswerDataAccessFactory GetService()
      {
         return _factory ?? new AnswerDataAccessFactory();
      }

      #endregion

      #region Private members

      /// <summary>
      /// This is null until InitializeFactory runs, and it is shared by every caller through the
      /// single instance.
      /// </summary>
      IAnswerDataAccessFactory _factory;

      #endregion
   }
}
