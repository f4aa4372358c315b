using System.Xml;

namespace DerbyDay.Library
{
    /// <summary>
    /// The race track of a derby: how many lanes each race has.
    /// </summary>
    public class Track
    {
        private int mLaneCount;
        private Derby mDerby;

        public Track(int laneCount, Derby derby)
        {
            mLaneCount = laneCount;
            mDerby = derby;
        }

        public int LaneCount
        {
            get { return mLaneCount; }
            set { mLaneCount = value; }
        }

        public Derby Derby
        {
            get { return mDerby; }
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Track");
            writer.WriteAttributeString("LaneCount", XmlConvert.ToString(mLaneCount));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the Track element that follows the reader's position.
        /// </summary>
        internal static Track Load(Derby derby, XmlReader reader)
        {
            reader.ReadToFollowing("Track");
            return new Track(XmlConvert.ToInt32(reader.GetAttribute("LaneCount")), derby);
        }
    }
}
