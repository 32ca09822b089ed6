/*
 * Plain holder for one point's longitude and latitude as doubles.
 */
namespace FyberPlugin
{
    public class Location
    {
		public double Long { get; set; }

		public double Lat { get; set; }
    }
}
