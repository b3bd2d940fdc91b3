// Stand-in for the Prime31 REST kit (P31RestKit): the record of one REST request a plugin performed.
using System.Collections.Generic;

namespace P31RestKit
{
    public class RestRequest
    {
        public string method;
        public string path;
        public Dictionary<string, string> parameters;
    }
}
