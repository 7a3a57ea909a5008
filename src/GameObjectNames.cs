/// <summary>
/// Holds fixed string constants, grouped by nested class into sheep, wind and failure-screen sets;
/// since each is const, its text is copied into any code that reads it when that code is compiled.
/// </summary>
public class GameObjectNames
{
    public class Sheep
    {
        public const string SHEEP = "Sheep";

        /// <summary>
        /// Unlike the other values here, this one is lower-case and joined by an underscore.
        /// </summary>
        public const string ROOT_CONTROLLER = "root_ctrl";

        public const string SHADOW = "BlobShadow";

        public const string SPARKLING_PARTICLES = "SparklingParticles";

        public const string CONSUMABLE_CIRCLE = "ConsumableEatCircle";
    }

    public class Wind
    {
        public const string WIND_PARTICLES = "WindParticles";

        public const string DUST_PARTICLES = "WindDust";

        public const string PEBBLE_PARTICLES = "WindPebbles";
    }

    public class FailureScreen
    {
        public const string BACKGROUND = "Background";

        public const string IMAGE = "Image";
    }
}
