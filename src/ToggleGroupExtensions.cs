using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace SylaLio
{
    public static class ToggleGroupExtensions
    {
        static FieldInfo togglesField = typeof(ToggleGroup).GetField("m_Toggles", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// A copy of the toggles registered with the group, in registration order. ToggleGroup
        /// keeps them in a non-public m_Toggles list; a toggle registers while it is enabled.
        /// </summary>
        public static List<Toggle> GetToggles(this ToggleGroup group)
        {
            return new List<Toggle>((List<Toggle>)togglesField.GetValue(group));
        }
    }
}
