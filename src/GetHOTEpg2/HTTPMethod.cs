/*
 * Chooses how Browser.Get sends parameters: POST as form body, GET in the query string.
 */
namespace GetHOTEpg2
{
    public enum HttpMethod
    {
        GET,
        POST
    }
}
