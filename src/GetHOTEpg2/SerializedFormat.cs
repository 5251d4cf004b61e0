/*
 * Names two serialization formats, Binary and Document.
 */
namespace GetHOTEpg2
{
    public enum SerializedFormat
    {
        Binary,
        Document
    }
}
