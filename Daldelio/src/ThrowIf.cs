using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Daldelio
{
    /// <summary>
    /// Static class used to punctually throw exceptions.
    /// </summary>
    public static class ThrowIf
    {
        /// <summary>
        /// Gets the name of the member.
        /// </summary>
        /// <typeparam name="TMember">The type of the member.</typeparam>
        /// <param name="memberExpression">The member expression.</param>
        /// <returns>The name of the member.</returns>
        private static string GetMemberName<TMember>(Expression<Func<TMember>> memberExpression)
        {
            // Any failure while reading the name falls back to the expression's full text, so
            // building the message never fails on an unusual expression.
            try
            {
                string expressionBodyString = memberExpression.Body.ToString();
                // For a captured variable the body text reads like "value(X).range"; ")." sits at
                // index 7, so index is 9 and the remainder is "range". A static member has no such
                // prefix and its text, such as "Settings.Path", is taken whole.
                int index = expressionBodyString.IndexOf(").") + 2;
                string currentPropertyName = index < 2 ? expressionBodyString : expressionBodyString.Substring(index);
                // A dotted remainder is a nested member path such as "settings.Path". It is
                // returned whole so the message shows the full chain.
                if (currentPropertyName.Contains("."))
                    return currentPropertyName;

                // This cast throws when the body is not a member access, for example a method
                // call, and that lands in the catch above.
                MemberExpression convertedExpressionBody = (MemberExpression)memberExpression.Body;
                return convertedExpressionBody.Member.Name;
            }
            catch (Exception)
            {
                return memberExpression.ToString();
            }
        }

        /// <summary>
        /// Throws the specified exception with an optional message.
        /// </summary>
        /// <typeparam name="TException">The type of the exception to throw.</typeparam>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="message">The message.</param>
        /// <param name="fileName">The name of the missing file.</param>
        /// <exception cref="System.NullReferenceException">Exception could not be instantiated.</exception>
        // ReSharper disable UnusedMemberHierarchy.Local
        private static void Throw<TException>(string parameterName, string message, string fileName = "") where TException : Exception, new()
        {
            Type exceptionType = typeof(TException);
            Exception exceptionToThrow = new Exception();

            // Constructors are tagged by their string parameters. Tag 0 is (paramName, message),
            // tag 1 is (message, fileName) and int.MinValue is message only. The checks below
            // prefer them in that order.
            List<Tuple<int, ConstructorInfo>> constructorList = new List<Tuple<int, ConstructorInfo>>();
            foreach (ConstructorInfo constructor in exceptionType.GetConstructors())
            {
                // ReSharper disable once ConvertClosureToMethodGroup
                IQueryable<string> parameterNameList = constructor.GetParameters().AsQueryable().Where(p => p.ParameterType.Equals(typeof(string))).Select(p => p.Name.ToLower());
                // Only strings are passed, so a constructor that also takes a parameter of another
                // type, such as an inner exception, does not match.
                if (parameterNameList.Count() != constructor.GetParameters().Length)
                    continue;
                if (parameterNameList.Count() == 2)
                {
                    if (parameterNameList.Contains("paramname") && parameterNameList.Contains("message"))
                        constructorList.Add(new Tuple<int, ConstructorInfo>(0, constructor));
                    if (parameterNameList.Contains("message") && parameterNameList.Contains("filename"))
                        constructorList.Add(new Tuple<int, ConstructorInfo>(1, constructor));
                }
                if (parameterNameList.Count() == 1 && parameterNameList.Contains("message"))
                    constructorList.Add(new Tuple<int, ConstructorInfo>(int.MinValue, constructor));
            }

            bool done = false;
            if (constructorList.Count != 0)
            {
                if ((done == false) && constructorList.Where(c => c.Item1 == 0).Count() != 0)
                {
                    ConstructorInfo constructorInfo = constructorList.Where(c => c.Item1 == 0).Select(c => c.Item2).First();
                    // Arguments are passed in the order the constructor declares them, which is
                    // (message, paramName) for ArgumentException.
                    exceptionToThrow = constructorInfo.Invoke(constructorInfo.GetParameters()[0].Name.ToLower() == "message" ? new object[] { message, parameterName } : new object[] { parameterName, message }) as TException;
                    done = true;
                }
                if ((done == false) && constructorList.Where(c => c.Item1 == 1).Count() != 0)
                {
                    ConstructorInfo constructorInfo = constructorList.Where(c => c.Item1 == 1).Select(c => c.Item2).First();
                    exceptionToThrow = constructorInfo.Invoke(new object[] { message, fileName }) as TException;
                    done = true;
                }
                if ((done == false) && constructorList.Where(c => c.Item1 == int.MinValue).Count() != 0)
                {
                    ConstructorInfo constructorInfo = constructorList.Where(c => c.Item1 == int.MinValue).Select(c => c.Item2).First();
                    exceptionToThrow = constructorInfo.Invoke(new object[] { message }) as TException;
                    done = true;
                }
            }
            else
                exceptionToThrow = new NullReferenceException(message);
            throw exceptionToThrow;
        }

        /// <summary>
        /// Throws an <see cref="System.ArgumentNullException" /> if <paramref name="parameterExpression"/> is null.
        /// </summary>
        /// <typeparam name="TParameter">The type of the parameter.</typeparam>
        /// <param name="parameterExpression">The parameter's expression.</param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void Null<TParameter>(
            Expression<Func<TParameter>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
        {
            Null<TParameter, ArgumentNullException>(parameterExpression, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Throws a <see cref="T:TException" /> exception if <paramref name="parameterExpression"/> is null.
        /// </summary>
        /// <typeparam name="TParameter">The type of the parameter.</typeparam>
        /// <typeparam name="TException">The type of the exception to throw.</typeparam>
        /// <param name="parameterExpression">The parameter's expression.</param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void Null<TParameter, TException>(
            Expression<Func<TParameter>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
            where TException : Exception, new()
        {
            // The expression is compiled and invoked on every call, so each check costs a compile.
            // A non-nullable value type is never null and never throws here.
            Func<TParameter> func = parameterExpression.Compile();
            TParameter parameter = func();
            if (parameter != null)
                return;

            string parameterName = GetMemberName(parameterExpression);
            // Empty caller parts become "" and the padded fragments leave double spaces, which
            // RemoveMultipleWhitespaces collapses. An example result is "Parameter 'x' in member
            // 'Foo' can not be null."
            string exceptionMessage = "Parameter '{0}'{1}{2}{3}can not be null.".FormatWith(
                    parameterName,
                    string.IsNullOrEmpty(callerMemberName) ? "" : " in member '{0}' ".FormatWith(callerMemberName),
                    string.IsNullOrEmpty(callerFilePath) ? "" : " in file '{0}' ".FormatWith(callerFilePath),
                    callerLineNumber.HasValue && string.IsNullOrEmpty(callerFilePath) ? "" : " on line '{0}' ".FormatWith(callerLineNumber)).RemoveMultipleWhitespaces();

            Throw<TException>(parameterName, exceptionMessage);
        }

        /// <summary>
        /// Throws an <see cref="System.ArgumentNullException" /> if <paramref name="parameterExpression"/> is null, empty or consists of whitespace characters.
        /// </summary>
        /// <param name="parameterExpression">The parameter expression.</param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void NullOrEmpty(
            Expression<Func<string>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
        {
            NullOrEmpty<ArgumentNullException>(parameterExpression, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Throws a <see cref="T:TException" /> exception if <paramref name="parameterExpression" /> is null, empty or consists of whitespace characters.
        /// </summary>
        /// <typeparam name="TException">The type of the exception to throw.</typeparam>
        /// <param name="parameterExpression">An expression representing the parameter.</param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void NullOrEmpty<TException>(
            Expression<Func<string>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
            where TException : Exception, new()
        {
            Func<string> func = parameterExpression.Compile();
            string parameter = func();
            bool throwException = false;

            // Null is tested first because Trim on null would throw. After trimming, an empty
            // string means the value was empty or only whitespace.
            if (parameter == null)
                throwException = true;
            else
                throwException = string.IsNullOrEmpty(parameter.Trim());

            if (!throwException)
                return;

            string parameterName = GetMemberName(parameterExpression);
            string exceptionMessage = "String parameter '{0}'{1}{2}{3}can not be null, empty or consist of only whitespace characters.".FormatWith
                (
                    parameterName, 
                    string.IsNullOrEmpty(callerMemberName)  ? "" : " in member '{0}' ".FormatWith(callerMemberName),
                    string.IsNullOrEmpty(callerFilePath)    ? "" : " in file '{0}' ".FormatWith(callerFilePath),
                    callerLineNumber.HasValue && string.IsNullOrEmpty(callerFilePath) ? "" : " on line '{0}' ".FormatWith(callerLineNumber)
                ).RemoveMultipleWhitespaces();

            Throw<TException>(parameterName, exceptionMessage);
        }

        /// <summary>
        /// Throws an <see cref="ArgumentOutOfRangeException"/> exception 
        /// if <paramref name="parameterExpression" />is out of the inclusive/exclusive <paramref name="range"/>.
        /// </summary>
        /// <typeparam name="TParameter">The type of the parameter.</typeparam>
        /// <param name="parameterExpression">An expression representing the parameter.</param>
        /// <param name="range">The range.</param>
        /// <param name="isMinimumIncluded">if set to <c>true</c> the parameter's value can match the minimum, otherwise only greater values would match.</param>
        /// <param name="isMaximumIncluded">if set to <c>true</c> the parameter's value can match the maximum, otherwise only lesser values would match.</param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void OutOfRange<TParameter>(
            Expression<Func<TParameter>> parameterExpression, IRange<TParameter> range, bool isMinimumIncluded = true, bool isMaximumIncluded = true,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
        {
            OutOfRange<TParameter, ArgumentOutOfRangeException>(parameterExpression, range, isMinimumIncluded, isMaximumIncluded, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Throws a <see cref="T:TException"/> exception 
        /// if <paramref name="parameterExpression" />is out of the inclusive/exclusive <paramref name="range"/>.
        /// </summary>
        /// <typeparam name="TParameter">The type of the parameter.</typeparam>
        /// <typeparam name="TException">The type of the exception to throw.</typeparam>
        /// <param name="parameterExpression">An expression representing the parameter.</param>
        /// <param name="range">The range.</param>
        /// <param name="isMinimumIncluded">if set to <c>true</c> the parameter's value can match the minimum, otherwise only greater values would match.</param>
        /// <param name="isMaximumIncluded">if set to <c>true</c> the parameter's value can match the maximum, otherwise only lesser values would match.</param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        /// <exception cref="ArgumentNullException"><paramref name="range" /> is null.</exception>
        /// <exception cref="TException"><paramref name="parameterExpression" /> is out of the <paramref name="range" />.</exception>
        public static void OutOfRange<TParameter, TException>(
                Expression<Func<TParameter>> parameterExpression, IRange<TParameter> range, bool isMinimumIncluded = true, bool isMaximumIncluded = true,
                [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
                where TException : Exception, new()
        {
            // The range is validated first because its IsInRange, Minimum and Maximum are all read
            // below.
            Null(() => range);

            Func<TParameter> func = parameterExpression.Compile();
            TParameter parameter = func();

            // By default both bounds count as inside the range.
            bool isInRange = range.IsInRange(parameter, isMinimumIncluded, isMaximumIncluded);
            if (isInRange)
                return;

            string parameterName = GetMemberName(parameterExpression);

            string exceptionMessage = "Parameter '{0}'{1}{2}{3}appears to be out of range, was '{4}' and should be between '{5}' and '{6}', where the minimum value is {7} and maximum value is {8}.".FormatWith(
                    parameterName,
                    string.IsNullOrEmpty(callerMemberName) ? "" : " in member '{0}' ".FormatWith(callerMemberName),
                    string.IsNullOrEmpty(callerFilePath) ? "" : " in file '{0}' ".FormatWith(callerFilePath),
                    callerLineNumber.HasValue && string.IsNullOrEmpty(callerFilePath) ? "" : " on line '{0}' ".FormatWith(callerLineNumber),
                    parameter.ToString(), range.Minimum.ToString(), range.Maximum.ToString(),
                    isMinimumIncluded ? "included" : "excluded",
                    isMaximumIncluded ? "included" : "excluded").RemoveMultipleWhitespaces();

            Throw<TException>(parameterName, exceptionMessage);
        }

        /// <summary>
        /// Throws a <see cref="System.IO.FileNotFoundException" /> exception if <paramref name="parameterExpression" /> refers to a non existent file.
        /// </summary>
        /// <param name="parameterExpression"></param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void FileNotFound(
            Expression<Func<string>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
        {
            // This guards the expression itself, not the path it yields.
            Null(() => parameterExpression);

            Func<string> func = parameterExpression.Compile();
            string fileName = func();

            // File.Exists also returns false for null, empty or invalid paths and when access is
            // denied, so all of those throw as well.
            if (File.Exists(fileName))
                return;

            string parameterName = GetMemberName(parameterExpression);
            ProcessFileNotFound<FileNotFoundException>(parameterName, fileName, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Throws a <see cref="System.IO.FileNotFoundException" /> exception if <paramref name="parameterExpression" /> refers to a non existent file.
        /// </summary>
        /// <param name="parameterExpression"></param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        public static void FileNotFound(
            Expression<Func<FileInfo>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
        {
            FileNotFound<FileNotFoundException>(parameterExpression, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Throws a <see cref="T:TException" /> exception if <paramref name="parameterExpression" /> refers to a non existent file.
        /// </summary>
        /// <typeparam name="TException">Exception type to be thrown</typeparam>
        /// <param name="parameterExpression"></param>
        /// <param name="callerMemberName">Name of the caller member</param>
        /// <param name="callerFilePath">Path of the caller file</param>
        /// <param name="callerLineNumber">Line number in the caller file</param>
        /// <exception cref="TException"></exception>
        public static void FileNotFound<TException>(
            Expression<Func<FileInfo>> parameterExpression,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
            where TException : Exception, new()
        {
            Null(() => parameterExpression);

            Func<FileInfo> func = parameterExpression.Compile();
            FileInfo fileInfo = func();

            if (fileInfo.Exists)
                return;

            string parameterName = GetMemberName(parameterExpression);
            // FullName is used so the message shows the absolute path rather than the relative
            // one.
            ProcessFileNotFound<TException>(parameterName, fileInfo.FullName, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Processes the file not found.
        /// </summary>
        /// <typeparam name="TException">The type of the exception.</typeparam>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="fullFileName">Full name of the file.</param>
        private static void ProcessFileNotFound<TException>(
            string parameterName, string fullFileName,
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int? callerLineNumber = null)
            where TException : Exception, new()
        {
            // The caller attributes here are passed explicitly by the public methods. Calling this
            // method without them would report this helper as the caller.
            string exceptionMessage = "Parameter '{0}' {1}{2}{3} holds a reference to file '{4}' that appears non existent.".FormatWith(
                    parameterName,
                    string.IsNullOrEmpty(callerMemberName) ? "" : " in member '{0}' ".FormatWith(callerMemberName),
                    string.IsNullOrEmpty(callerFilePath) ? "" : " in file '{0}' ".FormatWith(callerFilePath),
                    callerLineNumber.HasValue && string.IsNullOrEmpty(callerFilePath) ? "" : " on line '{0}' ".FormatWith(callerLineNumber),
                    fullFileName).RemoveMultipleWhitespaces();

            Throw<TException>(parameterName, exceptionMessage, fullFileName);
        }
    }
}
