/*
 * Stand-in for the support library's command-line helpers. An argument is /key:value; keys compare
 * without their leading slashes and ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.CommandLine
{
    public class CommandLineArgumentsHelper
    {
        public const string KeyNotPresent = "key_not_present";

        private readonly string[] m_arguments;
        private readonly string[] m_validKeys;

        public CommandLineArgumentsHelper(string[] arguments, string[] validKeys)
        {
            m_arguments = arguments ?? new string[0];
            m_validKeys = validKeys.Select(NormalizeKey).ToArray();
        }

        public bool IsCommandLineKeyPresent(string key)
        {
            return FindArgument(key) != null;
        }

        public string GetCommandLineValue(string key)
        {
            string argument = FindArgument(key);
            if (argument == null)
            {
                return KeyNotPresent;
            }
            int separator = argument.IndexOf(':');
            return separator < 0 ? string.Empty : argument.Substring(separator + 1);
        }

        public string[] GetUnusedArguments()
        {
            return m_arguments.Where(argument => !m_validKeys.Contains(KeyOf(argument))).ToArray();
        }

        private string FindArgument(string key)
        {
            string normalizedKey = NormalizeKey(key);
            return m_arguments.FirstOrDefault(argument => KeyOf(argument) == normalizedKey);
        }

        private static string KeyOf(string argument)
        {
            int separator = argument.IndexOf(':');
            return NormalizeKey(separator < 0 ? argument : argument.Substring(0, separator));
        }

        private static string NormalizeKey(string key)
        {
            return key.TrimStart('/').ToLowerInvariant();
        }
    }

    public static class CommandLineLibrary
    {
        public static bool ValidateArguments(CommandLineArgumentsHelper helper, string[] arguments, string[] requiredKeys,
            bool[] requiredValues, out string message, out bool shouldDisplayHelp)
        {
            message = string.Empty;
            shouldDisplayHelp = arguments == null || arguments.Length == 0 || helper.IsCommandLineKeyPresent("?");

            for (int i = 0; i < requiredKeys.Length; i++)
            {
                if (!helper.IsCommandLineKeyPresent(requiredKeys[i]))
                {
                    message = string.Format("The required argument {0}:<value> is missing.", requiredKeys[i]);
                    return false;
                }
                if (requiredValues[i] && helper.GetCommandLineValue(requiredKeys[i]).Trim().Length == 0)
                {
                    message = string.Format("The required argument {0} has no value.", requiredKeys[i]);
                    return false;
                }
            }

            if (shouldDisplayHelp)
            {
                message = "Required arguments: " + string.Join(" ", requiredKeys.Select(key => key + ":<value>"));
                return false;
            }
            return true;
        }

        public static bool ValidateCommandLineValueIsInteger(CommandLineArgumentsHelper helper, string textKey, out string message)
        {
            message = string.Empty;
            string key = TextManager.Current[textKey];
            if (helper.IsCommandLineKeyPresent(key) && GetIntegerValueFromCommandLine(helper, textKey, null) == Int32.MinValue)
            {
                message = string.Format("The value of {0} ({1}) is not an integer.", key, helper.GetCommandLineValue(key));
                return false;
            }
            return true;
        }

        public static int GetIntegerValueFromCommandLine(CommandLineArgumentsHelper helper, string textKey, IFormatProvider formatProvider)
        {
            int value;
            string text = GetStringValueFromCommandLine(helper, textKey, null);
            return int.TryParse(text, NumberStyles.Integer, formatProvider ?? CultureInfo.InvariantCulture, out value) ? value : Int32.MinValue;
        }

        public static string GetStringValueFromCommandLine(CommandLineArgumentsHelper helper, string textKey, string defaultValue)
        {
            string key = TextManager.Current[textKey];
            return helper.IsCommandLineKeyPresent(key) ? helper.GetCommandLineValue(key) : defaultValue;
        }
    }
}
