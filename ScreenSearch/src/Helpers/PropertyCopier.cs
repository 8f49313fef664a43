using System.Linq;

namespace ScreenSearch
{
    /// <summary>
    /// Copies each readable property of the parent onto the child's writable property of the same
    /// name and type.
    /// </summary>
    public static class PropertyCopier<TParent, TChild> where TParent : class where TChild : class
    {
        public static void Copy(TParent parent, TChild child)
        {
            var childProperties = typeof(TChild).GetProperties().Where(p => p.CanWrite).ToDictionary(p => p.Name);

            foreach (var parentProperty in typeof(TParent).GetProperties().Where(p => p.CanRead))
            {
                if (childProperties.TryGetValue(parentProperty.Name, out var childProperty) && childProperty.PropertyType.IsAssignableFrom(parentProperty.PropertyType))
                {
                    childProperty.SetValue(child, parentProperty.GetValue(parent));
                }
            }
        }
    }
}
