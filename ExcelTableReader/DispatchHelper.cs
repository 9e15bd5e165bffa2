/*
 * Calls properties and methods by name on objects whose type is known only at run time, through
 * Type.InvokeMember. The zero-, one- and two-argument overloads pack their arguments into an
 * array. They then hand off to DispatchProperty for gets and sets, or to the array form of
 * DispatchInvoke for methods. Each call passes the same culture, fixed at construction, to
 * InvokeMember, which uses it when converting arguments. The object returned by InvokeMember is
 * handed back to the caller unchanged.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace ExcelTableReader {
    /// <summary>
    /// Late-bound property and method calls through reflection, passing the given culture to every
    /// call. A null target throws.
    /// </summary>
    public class DispatchHelper {

        /// <summary>
        /// Passed as the culture argument of every InvokeMember call made by this instance.
        /// </summary>
        readonly CultureInfo _cultureInfo;
        public DispatchHelper(CultureInfo cultureInfo) {
            _cultureInfo = cultureInfo;
        }

        public object DispatchSetProperty(object obj, String propName, object param) {
            // The new value travels as the only element of the argument array, so this overload
            // sets plain, unindexed properties.
            return DispatchProperty(false, obj, propName, new object[] { param });
        }
        public object DispatchGetProperty(object obj, String propName) {
            // The cast selects the array overload, so null means no arguments rather than one null
            // argument.
            return DispatchGetProperty(obj, propName, (object[])null);
        }
        public object DispatchGetProperty(object obj, String propName, object param) {
            // One or two arguments index a parameterized property, such as an indexer exposed
            // under the name Cells taking a row and a column.
            return DispatchGetProperty(obj, propName, new object[] { param });
        }
        public object DispatchGetProperty(object obj, String propName, object param1, object param2) {
            return DispatchGetProperty(obj, propName, new object[] { param1, param2 });
        }
        public object DispatchGetProperty(object obj, String propName, object[] parameters) {
            return DispatchProperty(true, obj, propName, parameters);
        }

        /// <summary>
        /// Get or set is selected by the flag; parameters may be null for a call without arguments.
        /// </summary>
        public object DispatchProperty(bool isGet, object obj, String propName, object[] parameters) {
            // The binder argument is null, so the default binder matches the member against the
            // runtime types of the arguments.
            return obj.GetType().InvokeMember(
                                          propName,
                                          (isGet) ? (BindingFlags.GetProperty) : (BindingFlags.SetProperty),
                                          null,
                                          obj,
                                          parameters,
                                          _cultureInfo);
        }

        public object DispatchInvoke(object obj, String method) {
            // The array cast makes null mean a call without arguments.
            return DispatchInvoke(obj, method, (object[])null);
        }
        public object DispatchInvoke(object obj, String method, object param) {
            return DispatchInvoke(obj, method, new object[] { param });
        }
        public object DispatchInvoke(object obj, String method, object param1, object param2) {
            return DispatchInvoke(obj, method, new object[] { param1, param2 });
        }

        public object DispatchInvoke(object obj, String method, object[] parameters) {
            // For a void method InvokeMember returns null; otherwise the method's return value is
            // passed back unchanged.
            return obj.GetType().InvokeMember(
                                          method,
                                          BindingFlags.InvokeMethod,
                                          null,
                                          obj,
                                          parameters,
                                          _cultureInfo);
        }
    }
}
