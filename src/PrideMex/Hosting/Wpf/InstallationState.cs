namespace PrideMex.Hosting.Wpf
{
    /// <summary>
    /// Deprecated. Represent and installation state
    /// </summary>
    public enum InstallationState
    {
        /// <summary>
        /// Order gives the implicit values 0 to 3. Inserting a member shifts every later value.
        /// </summary>
        Initial,
        Started,
        Completed,
        Failed
    }
}
