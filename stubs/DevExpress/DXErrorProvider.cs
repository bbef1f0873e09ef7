// Stands in for the grid/editor library (DevExpress.XtraEditors.DXErrorProvider): validation rules for editors, shown through an ErrorProvider.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        Default,
        Critical
    }

    public enum ConditionOperator
    {
        None,
        IsNotBlank
    }

    public abstract class ValidationRule
    {
        public string ErrorText { get; set; }
        public ErrorType ErrorType { get; set; }

        public abstract bool Validate(Control control, object value);
    }

    public class ConditionValidationRule : ValidationRule
    {
        public ConditionOperator ConditionOperator { get; set; }

        public override bool Validate(Control control, object value)
        {
            // Only IsNotBlank is checked here, and every other operator passes. The DevExpress
            // rule also evaluates comparison operators such as Equals or Between, which this
            // stub's enum leaves out.
            return ConditionOperator != ConditionOperator.IsNotBlank || !string.IsNullOrWhiteSpace(Convert.ToString(value));
        }
    }

    /// <summary>Validates each control by its rule and shows the failing rules' ErrorText on their controls.</summary>
    public class DXValidationProvider : ErrorProvider
    {
        private readonly Dictionary<Control, ValidationRule> _rules = new Dictionary<Control, ValidationRule>();

        public void SetValidationRule(Control control, ValidationRule rule)
        {
            _rules[control] = rule;
        }

        public bool Validate()
        {
            bool valid = true;
            foreach (var pair in _rules)
            {
                object value = pair.Key is DateEdit dateEdit ? dateEdit.EditValue : pair.Key.Text;
                bool ok = pair.Value.Validate(pair.Key, value);
                SetError(pair.Key, ok ? "" : pair.Value.ErrorText);
                valid &= ok;
            }
            return valid;
        }
    }
}
