using System.ComponentModel.DataAnnotations;

namespace data.fiscal.io
{
    /// <summary>
    /// A feature of the maker's plans as its web service last told it (FeatType contains "LOCK"
    /// while no paid plan covers it).
    /// </summary>
    public class Feature
    {
        [Key]
        public string FeatExtId { get; set; }
        public string FeatName { get; set; }
        public string FeatDesc { get; set; }
        public string FeatPlan { get; set; }
        public string FeatPrice { get; set; }
        public string FeatType { get; set; }
    }
}
