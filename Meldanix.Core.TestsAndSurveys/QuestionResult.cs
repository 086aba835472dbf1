/*
 * QuestionResult records one user's outcome for one question in a test instance, as either a
 * chosen answer identified by its sequence number or essay text. The identifying values are fixed
 * by the constructors and are read-only. The correctness, selection, essay-scoring and feedback
 * flags stay settable, and the data-access layer fills them in after construction.
 * GetQuestionResults loads a whole list through the registry's factory for the named data source.
 */
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.TestsAndSurveys
{
    public class QuestionResult
    {
        /// <summary>
        /// Leaves every ID at zero, the essay text null and the type at its default value, so an
        /// instance built this way identifies no question.
        /// </summary>
        [Obsolete("Do not use")]
        public QuestionResult()
        {
        }
        
        /// <summary>
        /// Answer-based constructor: the essay text stays null, and the answer sequence is what
        /// later matching against answer rows relies on.
        /// </summary>
        public QuestionResult(long instanceID, long testID, long questionID, long userID, long answerSeqNum, QuestionType type)
        {
            _instanceID = instanceID;
            _testID = testID;
            _questionID = questionID;
            _answerSequence = answerSeqNum;
            _type = type;
            _userID = userID;
        }

        /// <summary>
        /// Essay constructor: the answer sequence stays zero and the type is always Essay, whatever
        /// the question row said.
        /// </summary>
        public QuestionResult(long instanceID, long testID, long questionID, long userID, string essayText)
        {
            _instanceID = instanceID;
            _testID = testID;
            _questionID = questionID;
            _essayText = essayText;
            _type = QuestionType.Essay;
            _userID = userID;
        }

        public QuestionType QuestionType
        {
            get { return _type; }
        }

        public bool IsCorrect
        {
            get
            {
                return _isCorrect;
            }
            set
            {
                _isCorrect = value;
            }
        }

        /// <summary>
        /// False only for multi-select options the user did not choose, which the data access adds
        /// so that every option is listed.
        /// </summary>
        public bool IsUserSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }

        public long UserID
        {
            get { return _userID; }
        }

        public long InstanceID
        {
            get { return _instanceID; }
        }

        public long TestID
        {
            get { return _testID; }
        }

        public long QuestionID
        {
            get { return _questionID; }
        }

        public long AnswerSequence
        {
            get { return _answerSequence; }
        }

        public string EssayText
        {
            get { return _essayText; }
        }

        public bool EssayScored
        {
            get
            {
                return _essayScored;
            }
            set
            {
                _essayScored = value;
            }
        }

        public bool FeedbackViewed
        {
            get
            {
                return _feedbackViewed;
            }
            set
            {
                _feedbackViewed = value;
            }
        }

        /// <summary>
        /// Asks the registry for a factory on each call, so a factory installed later through
        /// InitializeFactory is picked up by the next load.
        /// </summary>
        public static QuestionResultList GetQuestionResults(string dataSourceName, long instanceID, long testID)
        {
            return QuestionResultsDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetQuestionResults(instanceID, testID);
        }

        private long _instanceID;
        private long _testID;
        private long _questionID;
        private bool _isCorrect;
        private long _answerSequence;
        private string _essayText;
        private bool _essayScored;
        private bool _feedbackViewed;
        private QuestionType _type;
        private long _userID;
        private bool _isSelected;
    }

    public class QuestionResultList : DataObjectList<QuestionResult>
    {
    }
}
