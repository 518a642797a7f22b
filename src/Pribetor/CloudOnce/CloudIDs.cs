/*
 * Gives the game's nine achievements and eight leaderboards fixed names in code and maps each to
 * an ID string. Achievements and Leaderboards each hold one shared UnifiedAchievement or
 * UnifiedLeaderboard object per entry. CloudIDs exposes the same ID strings as plain text. The
 * strings are typed out twice, once in each holder, so adding, renaming or removing an entry means
 * editing both places so they still match.
 */
namespace Pribetor.CloudOnce {
    using Pribetor.CloudOnce.Internal;

    /// <summary>
    /// Each property returns an object built once, in the static field initializers, at the latest
    /// when one of the fields is first read. Every later read returns that same instance and never
    /// builds a new one.
    /// </summary>
    public static class Achievements {
        /// <summary>
        /// The first argument repeats the property name in lowercase. The second is a separate
        /// literal that must equal the matching string in CloudIDs.AchievementIDs, since nothing in
        /// the code links the two.
        /// </summary>
        private static readonly UnifiedAchievement s_licensed_archer = new UnifiedAchievement("licensed_archer", "ACHIEVEMENT_ID_LICENSED_ARCHER");
        private static readonly UnifiedAchievement s_bulls_eye = new UnifiedAchievement("bulls_eye", "ACHIEVEMENT_ID_BULLS_EYE");
        private static readonly UnifiedAchievement s_smooth_bulls_eye = new UnifiedAchievement("smooth_bulls_eye", "ACHIEVEMENT_ID_SMOOTH_BULLS_EYE");
        private static readonly UnifiedAchievement s_perfect_game = new UnifiedAchievement("perfect_game", "ACHIEVEMENT_ID_PERFECT_GAME");
        private static readonly UnifiedAchievement s_smooth_operator = new UnifiedAchievement("smooth_operator", "ACHIEVEMENT_ID_SMOOTH_OPERATOR");
        private static readonly UnifiedAchievement s_full_straight = new UnifiedAchievement("full_straight", "ACHIEVEMENT_ID_FULL_STRAIGHT");
        private static readonly UnifiedAchievement s_sniper = new UnifiedAchievement("sniper", "ACHIEVEMENT_ID_SNIPER");
        private static readonly UnifiedAchievement s_target_buster = new UnifiedAchievement("target_buster", "ACHIEVEMENT_ID_TARGET_BUSTER");
        private static readonly UnifiedAchievement s_eye_of_the_bull = new UnifiedAchievement("eye_of_the_bull", "ACHIEVEMENT_ID_EYE_OF_THE_BULL");

        /// <summary>
        /// Getters only return the cached field. Callers cannot swap the instance, because both the
        /// field and the property are read-only.
        /// </summary>
        public static UnifiedAchievement licensed_archer { get { return s_licensed_archer; } }
        public static UnifiedAchievement bulls_eye { get { return s_bulls_eye; } }
        public static UnifiedAchievement smooth_bulls_eye { get { return s_smooth_bulls_eye; } }
        public static UnifiedAchievement perfect_game { get { return s_perfect_game; } }
        public static UnifiedAchievement smooth_operator { get { return s_smooth_operator; } }
        public static UnifiedAchievement full_straight { get { return s_full_straight; } }
        public static UnifiedAchievement sniper { get { return s_sniper; } }
        public static UnifiedAchievement target_buster { get { return s_target_buster; } }
        public static UnifiedAchievement eye_of_the_bull { get { return s_eye_of_the_bull; } }

    }

    /// <summary>
    /// Holds only string constants. Reading these properties builds no UnifiedAchievement or
    /// UnifiedLeaderboard objects and does not touch the Achievements or Leaderboards fields.
    /// </summary>
    public static class CloudIDs {
        /// <summary>
        /// Has one entry for each of the nine properties in Achievements, under the same names,
        /// each returning the ID passed to that object's constructor.
        /// </summary>
        public static class AchievementIDs {
            public static string licensed_archer { get { return "ACHIEVEMENT_ID_LICENSED_ARCHER"; } }
            public static string bulls_eye { get { return "ACHIEVEMENT_ID_BULLS_EYE"; } }
            public static string smooth_bulls_eye { get { return "ACHIEVEMENT_ID_SMOOTH_BULLS_EYE"; } }
            public static string perfect_game { get { return "ACHIEVEMENT_ID_PERFECT_GAME"; } }
            public static string smooth_operator { get { return "ACHIEVEMENT_ID_SMOOTH_OPERATOR"; } }
            public static string full_straight { get { return "ACHIEVEMENT_ID_FULL_STRAIGHT"; } }
            public static string sniper { get { return "ACHIEVEMENT_ID_SNIPER"; } }
            public static string target_buster { get { return "ACHIEVEMENT_ID_TARGET_BUSTER"; } }
            public static string eye_of_the_bull { get { return "ACHIEVEMENT_ID_EYE_OF_THE_BULL"; } }

        }

        /// <summary>
        /// Has one entry for each of the eight properties in Leaderboards, under the same names and
        /// in the same order.
        /// </summary>
        public static class LeaderboardIDs {
            /// <summary>
            /// The indoor boards are 5m, 10m and 15m. The outdoor boards run from 15m to 35m in
            /// steps of 5, so 15m appears in both groups with two different IDs.
            /// </summary>
            public static string indoor_5m { get { return "LEADERBOARD_ID_INDOOR_5M"; } }
            public static string indoor_10m { get { return "LEADERBOARD_ID_INDOOR_10M"; } }
            public static string indoor_15m { get { return "LEADERBOARD_ID_INDOOR_15M"; } }
            public static string outdoor_15m { get { return "LEADERBOARD_ID_OUTDOOR_15M"; } }
            public static string outdoor_20m { get { return "LEADERBOARD_ID_OUTDOOR_20M"; } }
            public static string outdoor_25m { get { return "LEADERBOARD_ID_OUTDOOR_25M"; } }
            public static string outdoor_30m { get { return "LEADERBOARD_ID_OUTDOOR_30M"; } }
            public static string outdoor_35m { get { return "LEADERBOARD_ID_OUTDOOR_35M"; } }

        }
    }

    /// <summary>
    /// Follows the same pattern as Achievements. Eight UnifiedLeaderboard objects are created once
    /// from a lowercase name and an ID string, and each is returned unchanged by its property.
    /// </summary>
    public static class Leaderboards {
        /// <summary>
        /// The ID literal must stay identical to CloudIDs.LeaderboardIDs.indoor_5m. A mismatch
        /// gives two different IDs for what the names present as one leaderboard.
        /// </summary>
        private static readonly UnifiedLeaderboard s_indoor_5m = new UnifiedLeaderboard("indoor_5m", "LEADERBOARD_ID_INDOOR_5M");
        private static readonly UnifiedLeaderboard s_indoor_10m = new UnifiedLeaderboard("indoor_10m", "LEADERBOARD_ID_INDOOR_10M");
        private static readonly UnifiedLeaderboard s_indoor_15m = new UnifiedLeaderboard("indoor_15m", "LEADERBOARD_ID_INDOOR_15M");
        private static readonly UnifiedLeaderboard s_outdoor_15m = new UnifiedLeaderboard("outdoor_15m", "LEADERBOARD_ID_OUTDOOR_15M");
        private static readonly UnifiedLeaderboard s_outdoor_20m = new UnifiedLeaderboard("outdoor_20m", "LEADERBOARD_ID_OUTDOOR_20M");
        private static readonly UnifiedLeaderboard s_outdoor_25m = new UnifiedLeaderboard("outdoor_25m", "LEADERBOARD_ID_OUTDOOR_25M");
        private static readonly UnifiedLeaderboard s_outdoor_30m = new UnifiedLeaderboard("outdoor_30m", "LEADERBOARD_ID_OUTDOOR_30M");
        private static readonly UnifiedLeaderboard s_outdoor_35m = new UnifiedLeaderboard("outdoor_35m", "LEADERBOARD_ID_OUTDOOR_35M");

        /// <summary>
        /// Each read returns the shared instance from the field above, so state held on a
        /// UnifiedLeaderboard is seen by every caller using this property.
        /// </summary>
        public static UnifiedLeaderboard indoor_5m { get { return s_indoor_5m; } }
        public static UnifiedLeaderboard indoor_10m { get { return s_indoor_10m; } }
        public static UnifiedLeaderboard indoor_15m { get { return s_indoor_15m; } }
        public static UnifiedLeaderboard outdoor_15m { get { return s_outdoor_15m; } }
        public static UnifiedLeaderboard outdoor_20m { get { return s_outdoor_20m; } }
        public static UnifiedLeaderboard outdoor_25m { get { return s_outdoor_25m; } }
        public static UnifiedLeaderboard outdoor_30m { get { return s_outdoor_30m; } }
        public static UnifiedLeaderboard outdoor_35m { get { return s_outdoor_35m; } }

    }
}
