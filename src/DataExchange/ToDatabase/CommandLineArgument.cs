/*
 * Reads one keyed value from the command-line arguments and converts it to the type of the
 * supplied default value. The constructor does all the work. It looks up the key through
 * CommandLineArgumentsHelper and marks the argument missing when the key is absent or its value is
 * empty. Otherwise it dispatches on the default's runtime type to a string copy or to one of the
 * bool, float or int parse helpers. A failed parse sets InvalidInput and keeps the default.
 */
using System;
using Syrofen.Support.OOP.CommandLine;

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    public class CommandLineArgument
    {
        public CommandLineArgument(string commandLineKey, bool isOptional, object defaultValue, string[] arguments)
        {
            CommandLineKey = commandLineKey;
            IsOptional = isOptional;
	        
            // Need to jump thru a conversion hoop because double does not pass CLS compliance
            if (defaultValue.GetType() == typeof (double))
            {
				// jump thru CLS compliant hoop.
                DefaultValue = (float)(double)defaultValue;
            }
            else
            {
                DefaultValue = defaultValue;
            }
            
            // The helper is given only this one key as valid.
            string[] validCommandLineKeys = new[] { commandLineKey };
            CommandLineArgumentsHelper commandLineArgumentsHelper = new CommandLineArgumentsHelper(arguments, validCommandLineKeys);
            InputValue = commandLineArgumentsHelper.GetCommandLineValue(commandLineKey);
            // Both the helper's "key_not_present" result and an empty value count as missing.
            // InputValue is reset to empty so callers never see the sentinel text.
            if (InputValue == "key_not_present" || InputValue == string.Empty)
            {
                IsMissing = true;
                Value = DefaultValue;
                InputValue = string.Empty;
                return;
            }

            IsMissing = false;

            if (DefaultValue.GetType() == typeof(string))
            {
                Value=InputValue;
                return;
            }

            if( DefaultValue.GetType()==typeof(Boolean))
            {
                CastBool();
                return;
            }

            if(DefaultValue.GetType()==typeof(float))
            {
                CastFloat();
                return;
            }

            if(DefaultValue.GetType()==typeof(int))
            {
                CastInt();
                return;
            }

            // Any other default type, such as long, is treated as missing even when input was
            // supplied, and Value keeps the default.
            IsMissing = true;
            Value = DefaultValue;
        }

        /// <summary>
        /// Each parse helper leaves IsMissing false. On failure it sets InvalidInput and falls back
        /// to DefaultValue. bool.Parse accepts "true" or "False" in any case, but not "1" or "yes".
        /// </summary>
        private void CastBool()
        {
            try
            {
                bool boolInput = bool.Parse(InputValue);
                Value = boolInput;
            }
            catch
            {
                InvalidInput = true;
                Value = DefaultValue;
            }
        }

        private void CastFloat()
        {
            try
            {
                // float.Parse uses the current culture, so "2.5" can fail where the comma is the
                // decimal separator.
                float floatInput = float.Parse(InputValue);
                Value = floatInput;
            }
            catch
            {
                InvalidInput = true;
                Value = DefaultValue;
            }
        }

        private void CastInt()
        {
            try
            {
                // int.Parse rejects text such as "3.0" and values outside the int range; both land
                // in the catch.
                int intInput = int.Parse(InputValue);
                Value = intInput;
            }
            catch
            {
                InvalidInput = true;
                Value = DefaultValue;
            }

        }

        #region Properties
        public string CommandLineKey { get; private set; }
        public string InputValue { get; private set; }
        public object DefaultValue { get; private set; }
        public object Value { get; private set; }
        public Boolean IsOptional { get; private set;}
        public Boolean IsMissing { get; private set; }
        public Boolean InvalidInput { get; private set; }
        #endregion

    }
}
