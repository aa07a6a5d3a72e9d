namespace Private.Cloud.UI
{
    /// <summary>
    /// Values are implicit and start at zero, so reordering members changes stored or compared
    /// numbers.
    /// </summary>
    public enum ServerState
    {
        None,
		
		/// <summary>
        /// Server in the start-up status begin to listen packages sending
        /// by the client, wait to be connected..
        /// </summary>
        Listening,
		
        /// <summary>
        /// Server already closed.
        /// </summary>
        Closed,
		
        /// <summary>
        /// Server cannot be reached.
        /// </summary>
        NotAvailable
    }
}
