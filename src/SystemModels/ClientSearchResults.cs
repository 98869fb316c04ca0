/*
 * Pairs a client's ID with its name for search results.
 */
using System;

namespace AMPClassLibrary.SystemModels
{
    public class ClientSearchResults
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }
}
