// A stand-in for the host's framework (Firaxis.Framework.Granny.Tools.Validation): the host's
// results, which record each result with the validator that made it and its context, so that the
// host can hand that context back to that validator's Inspect.
using System.Collections.Generic;

namespace Firaxis.Framework.Granny.Tools.Validation
{
    public class ValidationResult
    {
        public string Level;
        public string Message;
        public IValidator Validator;
        public object Context;
    }

    public class ValidationResults : IValidationResults
    {
        private IValidator m_current;

        public ValidationResults(object sender)
        {
            Sender = sender;
            Results = new List<ValidationResult>();
        }

        public object Sender { get; private set; }
        public List<ValidationResult> Results { get; private set; }

        /// <summary>
        /// Evaluates every enabled validator.
        /// </summary>
        public void Run(IEnumerable<IValidator> validators)
        {
            foreach (IValidator validator in validators)
            {
                if (validator.Enabled)
                {
                    m_current = validator;
                    validator.Evaluate(this);
                }
            }
        }

        /// <summary>
        /// A context of one item is kept as that item, a longer one as the array.
        /// </summary>
        public void AddFailure(ValidationResultLevel level, string message, params object[] context)
        {
            Add(level.ToString(), message, context != null && context.Length == 1 ? context[0] : context);
        }

        public void AddSuccess(string message, object context)
        {
            Add("Success", message, context);
        }

        public void Inspect(ValidationResult result)
        {
            result.Validator.Inspect(this, result.Context);
        }

        private void Add(string level, string message, object context)
        {
            Results.Add(new ValidationResult { Level = level, Message = message, Validator = m_current, Context = context });
        }
    }
}
