/*
 * Small general helpers: next-item lookup in a list, pluralising, truncation, HTML tag stripping,
 * query-string rewriting, default values for a runtime Type, and equality judged by comparing
 * Json.NET output.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;

namespace RalbeTra.Common
{
    public static class Extensions
    {
        public static T NextOf<T>(this IList<T> list, T item)
        {
            // IndexOf gives -1 for a missing item, so the result is the first element. The last
            // item gives Count and so returns default. For example, in [a,b,c] the next of b is c
            // and the next of c is default.
            var nextIndex = list.IndexOf(item) + 1;
            if (nextIndex == list.Count)
            {
                return default;
            }

            return list[nextIndex];
        }

        public static string Pluralize(this string str, int n)
        {
            return n == 1 ? str : $"{str}s";
        }

        public static string Truncate(this string source, int maxLength)
        {
            if (string.IsNullOrEmpty(source))
                return source;
            if (source.Length > maxLength)
                return source.Substring(0, maxLength);
            return source;
        }

        public static string ChangeUrlPamameter(Uri uri, Dictionary<string, string> keyValuePairs)
        {
            // Given keys overwrite existing values and new keys are added. The result is only the
            // encoded query, with no scheme, host or path.
            NameValueCollection queryParameters = HttpUtility.ParseQueryString(uri.Query);

            foreach (var keyValuePair in keyValuePairs)
            {
                queryParameters[keyValuePair.Key] = keyValuePair.Value;
            }

            return queryParameters.ToString();
        }

        public static string StripHTML(this string input)
        {
            // The non-greedy match removes each tag up to its first '>', so '<b>Hi</b>' becomes
            // 'Hi'; entities stay as they are.
            return Regex.Replace(input, "<.*?>", String.Empty);
        }

        public static object CreateDefault(this Type type)
        {
            if (type == null)
                return null;
            var typeInfo = type.GetTypeInfo();
            if (!typeInfo.IsValueType)
                return null; // Reference Type or a System.Nullable<T>

            if (Nullable.GetUnderlyingType(type) != null)
                return null; // Nullable<T>

            return Activator.CreateInstance(type); // Value Type
        }

        /// <summary>
        /// Compare two objects by serializing to Json and performing comparison
        /// on json data
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="toCompare"></param>
        /// <returns></returns>
        public static bool EqualTo(this object obj, object toCompare)
        {
            // Equal only when both JSON strings match exactly, so property order counts, and two
            // nulls compare equal.
            var jsonSelf = JsonConvert.SerializeObject(obj);
            var selfProps = JsonConvert.SerializeObject(toCompare);

            if (jsonSelf == selfProps)
            {
                return true;
            }
            else
            {
                return false;
            }
        }    
    }
}
