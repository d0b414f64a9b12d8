/*
 * Groups the game's shared enums and one data struct as nested types of a static class, so other
 * code refers to them as Constants.Name. The enums carry no explicit values, so each member is
 * numbered from 0 in declaration order. Inserting or reordering members changes those numbers for
 * any code that stores or compares them as integers. AdventuresData bundles one adventure's text,
 * targets, kill counts, bonus and extra requirement behind read-only accessor methods.
 */
using UnityEngine;

public static class Constants 
{
    public enum GameState
    {
        kGameStateNotStarted,
        kGameStateStarted,
        kGameStatePaused,
        kGameStateEnded,
    }

    public enum GameType
    {
        kGameTypeNormal,
        kGameTypeAdventures,
        kGameTypeBattles,
    }

    public enum CameraState
    {
        kCameraStarting,
        kCameraBack,
        kCameraTop,
        kCameraRotating,
    }
    
    public enum PlayerState
    {
        kPlayerIdle,
        kPlayerWalking,
        kPlayerRunning,
        kPlayerJumpingUp,
        kPlayerJumpingDown,
        kPlayerAttacking,
        kPlayerTakingDamage,
        kPlayerDead
    }
    
    public enum FamilyMemberState
    {
        kFamilyMemberIdle,
        kFamilyMemberRunning,
        kFamilyMemberDead,
        kFamilyMemberAttacking,
        kFamilyMemberRunningBack,
        kFamilyMemberFree,
        kFamilyMemberChangingDirection,
    }
    
    public enum HelpState
    {
        kHelpNoFamily,
        kHelpNoEnemy,
        kHelpOn,
    }
    
    public enum EnemyState
    {
        kEnemyFree,
        kEnemyIdle,
        kEnemyRunning,
        kEnemyDead,
        kEnemyChangingDirection,
        kEnemyAttacking,
        kEnemeyChangingForcedDirection,
    }
    
    /// <summary>
    /// kEnemyNone is member 0, so a default EnemyType value is kEnemyNone.
    /// </summary>
    public enum EnemyType
    {
        kEnemyNone,
        kEnemyFox,
        kEnemyMoose,
        kEnemyWolf,
        kEnemyBear,
        kEnemySeaLion,
        kEnemyOrca,
        kEnemyEagle,
        kEnemyRabbit,
        kEnemyFish,
        kEnemyOctopus,
    }

    public enum Quality
    {
        kQualityHigh,
        kQualityMedium,
        kQualityLow,
    }
    
    public enum EnemyTriggerType
    {
        kEnemyTriggerSmall,
        kEnemyTriggerBig,
    }

    /// <summary>
    /// kExtraNone is 0 and is the default ExtraType; kExtraCount is the last member, so its value,
    /// 5, equals the number of members declared before it.
    /// </summary>
    public enum ExtraType
    {
        kExtraNone,
        kExtraMate,
        kExtraSpecialLion,
        kExtraBabyElephant,
        kExtraBabyWarthog,
        kExtraCount,
    }
    
    /// <summary>
    /// The fields are set only by the constructor. A default AdventuresData has null strings and
    /// arrays, zero counts and extraType kExtraNone.
    /// </summary>
    public struct AdventuresData
    {
        private string heading;
        private string description;
        private EnemyType[] targetType;
        private int[] killCount;
        private int bonusValue;
        private ExtraType extraType;
        private int extraCount;
        
        public AdventuresData(string heading, string description, int[] killCount, int bonusValue, 
                              EnemyType[] targetType, ExtraType extraType, int extraCount)
        {
            this.heading = heading;
            this.description = description;
            this.killCount = killCount;
            this.bonusValue = bonusValue;
            this.targetType = targetType;
            this.extraType = extraType;
            this.extraCount = extraCount;
        }
        
        public string Heading()
        {
            return heading;
        }
        
        public string Description()
        {
            return description;
        }
        
        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller that writes into it changes
        /// this adventure's data. The same holds for TargetType and for the arrays handed to the
        /// constructor.
        /// </summary>
        public int[] KillCount()
        {
            return killCount;
        }
        
        public int BonusValue()
        {
            return bonusValue;
        }
        
        public EnemyType[] TargetType()
        {
            return targetType;
        }
        
        public ExtraType Extra()
        {
            return extraType;
        }
        
        public int ExtraCount()
        {
            return extraCount;
        }
    }
    
    public enum AdventuresPanelType
    {
        kAdventuresPanelStart,
        kAdventuresPanelFailed,
        kAdventuresPanelCompleted,
    }
}
