/*
 * Stores a latitude/longitude pair in degrees and gives the haversine great-circle distance
 * between two such points in kilometres, taking the Earth as a sphere of radius 6371 km.
 */
using System;

namespace _pelriRix.code
{
    class WGSLocation
    {
        #region Properties
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        #endregion

        public static double Distance(WGSLocation GeoLocation1, WGSLocation GeoLocation2)
        {
            double earth = 6371; //kilometers or 3958.75 miles
            double Lat = toRadian(GeoLocation2.Latitude - GeoLocation1.Latitude);
            double Lng = toRadian(GeoLocation2.Longitude - GeoLocation1.Longitude);

            double sindLat = Math.Sin(Lat / 2);
            double sindLng = Math.Sin(Lng / 2);
            double a = Math.Pow(sindLat, 2) + Math.Pow(sindLng, 2)
                * Math.Cos(toRadian(GeoLocation1.Latitude)) * Math.Cos(toRadian(GeoLocation2.Latitude));
            // Math.Min keeps the Asin argument within its domain when rounding pushes sqrt(a)
            // slightly above 1. Example: two points 1 degree of latitude apart give 6371 × π/180 ≈
            // 111.2 km.
            double c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            double dist = earth * c;

            return dist;
        }

        private static double toRadian(double val)
        {
            return (Math.PI / 180) * val;
        }
    }
}
