namespace RegistryUtils
{
    /// <summary>
    /// Specifies changes to watch for in a key.
    /// </summary>
    [System.Flags]
    public enum RegChangeNotifyFilter
    {
        /// <summary>
        /// Notify the caller if a subkey is added or deleted.
        /// </summary>
        Key = 1,

        /// <summary>
        /// <para>Notify the caller of changes to the attributes of the key, such as the security descriptor information.</para>
        /// </summary>
        Attribute = 2,

        /// <summary>
        /// <para>Notify the caller of changes to a value of the key. This can include adding or deleting a value, or changing an existing value.</para>
        /// </summary>
        Value = 4,

        /// <summary>
        /// <para>Notify the caller of changes to the security descriptor of the key.</para>
        /// </summary>
        Security = 8,
    }

}
