/*
 * Adds data-annotation validation to BindableBase. Every SetProperty in a subclass checks the new
 * value against the attributes on the property's backing field and keeps the messages per property
 * for WPF's INotifyDataErrorInfo binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CapstoneEventMusicEditor.UI
{
    /// <summary>
    /// A BindableBase that checks the validation attributes on a property's backing field
    /// (_songName for SongName) on each SetProperty and reports the errors to WPF.
    /// </summary>
    public class ValidatableBindableBase : BindableBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// A key exists only while its property failed its last check, so HasErrors is true exactly
        /// when some property is invalid.
        /// </summary>
        private Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged = delegate { };

        public bool HasErrors
        {
            get { return _errors.Count > 0; }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && _errors.ContainsKey(propertyName) ? _errors[propertyName] : null;
        }

        protected override void SetProperty<T>(ref T member, T val, [CallerMemberName] string propertyName = null)
        {
            // Validation runs even when the base call saw no change, so setting the same invalid
            // value again still reports its errors and raises ErrorsChanged.
            base.SetProperty(ref member, val, propertyName);
            ValidateProperty(propertyName, val);
        }

        private void ValidateProperty<T>(string propertyName, T value)
        {
            // The field name lower-cases the first letter and adds an underscore, so SongName
            // becomes _songName. A property whose field is named otherwise, or is private to a
            // base class, is not validated.
            FieldInfo field = GetType().GetField("_" + char.ToLower(propertyName[0]) + propertyName.Substring(1),
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (field == null) return;

            var results = new List<ValidationResult>();
            Validator.TryValidateValue(value, new ValidationContext(this) { MemberName = propertyName }, results,
                field.GetCustomAttributes<ValidationAttribute>());

            if (results.Any())
                _errors[propertyName] = results.Select(r => r.ErrorMessage).ToList();
            else
                _errors.Remove(propertyName);

            ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
