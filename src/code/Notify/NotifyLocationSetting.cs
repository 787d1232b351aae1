/*
 * Holds one watch location in serializable form: whether it is enabled, its address text, its
 * coordinates, its radius and which services to report. NotifyEngine copies the enabled entries
 * with non-zero coordinates into request filters.
 */
using System;

namespace _pelriRix.code.Notify
{
    [Serializable]
    public class NotifyLocationSetting
    {
        #region Properties
        public bool Enabled { get; set; }
        public string LocationAddress { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Straal { get; set; }

        public bool Brandweer { get; set; }
        public bool Ambulance { get; set; }
        public bool Politie { get; set; }
        public bool Overig { get; set; }

        #endregion
    }
}
