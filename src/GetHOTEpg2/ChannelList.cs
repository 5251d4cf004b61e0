/*
 * Lets a list of ChannelProperties serialize under a <channels> root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GetHOTEpg2
{
    [XmlRoot("channels", Namespace = "", IsNullable = false)]
    public class ChannelList : List<ChannelProperties>
    {
    }
}
