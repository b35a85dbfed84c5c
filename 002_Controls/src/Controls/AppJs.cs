using System;

namespace ObleTra.Controls
{
    /// <summary>
    /// Contains names of JS files, used as one-in-all resource with reference to the type of <see cref="ExpressionControl"/>
    /// </summary>
    public static class AppJs {
        /// <summary>
        /// Expression control scripts
        /// </summary>
        public const string ExpressionControlJs = "ObleTra.Scripts.expressionEditor.js";

        /// <summary>
        /// JS script referenced to <see cref="ExpressionControl"/>
        /// </summary>
        public static readonly Type ExpressionControlKey = typeof (ExpressionControl);
    }
}
