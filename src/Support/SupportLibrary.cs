/*
 * Static helpers that shift times by a count of seconds from a reference given in ticks, load an
 * assembly from the running program's folder with localized error text, build and merge integer ID
 * lists, and map a localized time-option word to DataExchangeTimeOption. Both public time methods
 * go through GetOffsetDateTimeFromTimeInSeconds, which builds a DateTime from the ticks and adds
 * the seconds.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Library;
using System.Reflection;
using System.IO;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration.Support
{
	public class SupportLibrary
	{
		/// <summary>
		/// The private constructor prevents instances; every member is static.
		/// </summary>
		private SupportLibrary()
		{
		}


		/// <summary>
		/// For example, a reference tick count at midnight, 3600 seconds and "HH:mm" give "01:00".
		/// </summary>
		public static string GetOffsetTimeStampFromTimeInSeconds(int timeInSeconds, long referenceDateTimeInTicks, string timeFormatString)
		{
		    return GetOffsetDateTimeFromTimeInSeconds(timeInSeconds, referenceDateTimeInTicks).ToString(timeFormatString);
        }

        /// <summary>
        /// The adjustment is computed from the time of day of the offset moment, then added to the
        /// original second count. The result therefore stays relative to the reference rather than
        /// to midnight.
        /// </summary>
        public static int ApplyTimeAlignment(int timeInSeconds, long referenceDateTimeInTicks, int alignmentIncrementInSeconds)
        {
            DateTime startTime = GetOffsetDateTimeFromTimeInSeconds(timeInSeconds, referenceDateTimeInTicks);
			int timeOfDayInSeconds = DateTimeLibrary.DateTimeToTimeOfDayInSeconds(startTime);
            int alignmentAdjustment = DateTimeLibrary.GetAlignmentAdjustmentToTimeAlignmentIncrement(timeOfDayInSeconds, alignmentIncrementInSeconds);

            return timeInSeconds + alignmentAdjustment;
        }

	    public static Assembly LoadAssembly(string assemblyFileName, out string loadErrorMessage)
		{
            // The file name is resolved against the folder of the executing assembly, not the
            // working directory.
            string assemblyCodeBase = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), assemblyFileName);

			loadErrorMessage = string.Empty;
			Assembly loadedAssembly = null;

			try
			{
				loadedAssembly = Assembly.LoadFrom(assemblyCodeBase);
			}
			catch(FileNotFoundException)
			{
				loadErrorMessage = TextManager.Current["hdi_LogMessage_AssemblyFileNotFound", assemblyCodeBase];
			}
			catch(FileLoadException loadException)
			{
				loadErrorMessage = TextManager.Current["hdi_LogMessage_UnableToLoadAssemblyFileLoad", assemblyCodeBase, loadException.Message];
			}
			catch(BadImageFormatException)
			{
				loadErrorMessage = TextManager.Current["hdi_LogMessage_UnableToLoadAssemblyBadFormat", Path.GetFileName(assemblyCodeBase), assemblyCodeBase];
			}
			catch(PathTooLongException)
			{
				loadErrorMessage = TextManager.Current["hdi_LogMessage_UnableToLoadAssemblyLongPath", assemblyCodeBase];
			}
			catch(Exception pluginException)
			{
				loadErrorMessage = TextManager.Current["hdi_LogMessage_UnableToLoadAssemblyOther", assemblyCodeBase, pluginException.Message];
			}

			// Any caught failure returns null with a message, while success leaves the message
			// empty, so callers can test either.
			if(loadErrorMessage != string.Empty)
				return null;

			return loadedAssembly;
		}

		/// <summary>
		/// Only IDs strictly below the threshold are kept; {"5","12"} with a threshold of 10 gives
		/// [5]. A non-numeric string makes Convert.ToInt32 throw, and a null element becomes 0.
		/// </summary>
		public static IList<int> StringIDArrayToIntList(string[] stringElementIDs, int IDThreshold)
		{
			IList<int> elementIDs = new List<int>(stringElementIDs.Length);
			for(int i = 0; i < stringElementIDs.Length; i++)
			{
				int elementID = Convert.ToInt32(stringElementIDs[i]);
				if(elementID < IDThreshold)
					elementIDs.Add(elementID);
			}
			return elementIDs;
		}

		/// <summary>
		/// The two lists are concatenated in order, and duplicates are kept.
		/// </summary>
		public static IList<int> CombineIntLists(IList<int> list1, IList<int> list2)
		{
			IList<int> combinedIntList = new List<int>(list1.Count + list2.Count);

			for(int i = 0; i < list1.Count; i++)
				combinedIntList.Add(list1[i]);

			for(int i = 0; i < list2.Count; i++)
				combinedIntList.Add(list2[i]);

			return combinedIntList;
		}

		/// <summary>
		/// The input is compared case-insensitively with localized words from TextManager.
		/// Unmatched text gives Unknown, and a null timeOption throws.
		/// </summary>
		public static DataExchangeTimeOption GetDataExchangeTimeOption(string timeOption)
		{
			if(timeOption.Equals(TextManager.Current["hdi_DataExchangeTimeOption_Default"], StringComparison.InvariantCultureIgnoreCase))
			    return DataExchangeTimeOption.Default;
			if (timeOption.Equals(TextManager.Current["hdi_DataExchangeTimeOption_First"], StringComparison.InvariantCultureIgnoreCase))
			    return DataExchangeTimeOption.FirstTime;
			if (timeOption.Equals(TextManager.Current["hdi_DataExchangeTimeOption_Last"], StringComparison.InvariantCultureIgnoreCase))
			    return DataExchangeTimeOption.LastTime;
			if (timeOption.Equals(TextManager.Current["hdi_DataExchangeTimeOption_All"], StringComparison.InvariantCultureIgnoreCase))
			    return DataExchangeTimeOption.AllTimes;

			return DataExchangeTimeOption.Unknown;
		}


	    private static DateTime GetOffsetDateTimeFromTimeInSeconds(int timeInSeconds, long referenceDateTimeInTicks)
	    {
            DateTime baseTime = new DateTime(referenceDateTimeInTicks);
            // Negative seconds move earlier. A result outside the DateTime range makes AddSeconds
            // throw.
            return baseTime.AddSeconds(timeInSeconds);
	    }
	}
}
