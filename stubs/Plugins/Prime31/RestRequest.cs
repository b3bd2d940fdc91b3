// Stand-in for the Prime31 REST kit (P31RestKit): the scripts import its namespace and call none of it.
namespace P31RestKit
{
    public class RestRequest
    {
    }
}
