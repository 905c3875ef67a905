using System;
using System.Collections.Generic;

namespace Alvario.Common.Activation
{
    /// <summary>
    /// The broken validation rules of a form, by field name, with the message each one shows.
    /// </summary>
    public class ValidationHandler
    {
        private readonly Dictionary<string, string> _brokenRules = new Dictionary<string, string>();

        /// <summary>
        /// The message of the field's broken rule; empty when it has none.
        /// </summary>
        public string this[string property]
        {
            get
            {
                string message;
                return _brokenRules.TryGetValue(property, out message) ? message : string.Empty;
            }
        }

        public bool BrokenRuleExists(string property)
        {
            return _brokenRules.ContainsKey(property);
        }

        /// <summary>
        /// Runs the rule for the field: a failing (or throwing) rule is recorded as broken with
        /// message, a passing one clears the field. True when it passed.
        /// </summary>
        public bool ValidateRule(string property, string message, Func<bool> rule)
        {
            bool valid;
            try
            {
                valid = rule();
            }
            catch (Exception)
            {
                valid = false;
            }

            if (valid)
                _brokenRules.Remove(property);
            else
                _brokenRules[property] = message;
            return valid;
        }

        public void Clear()
        {
            _brokenRules.Clear();
        }
    }
}
