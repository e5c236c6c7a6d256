/*
 * Names every sound effect, numbered from zero in declaration order.
 */
namespace game
{
    public enum SfxId
    {
        /// <summary>
        /// None is 0, so an unset SfxId field holds None; Hiscore, the last member, is 27, giving
        /// 28 members in all.
        /// </summary>
        None,
        PlayerAction,
        PlayerDie,
        BubblePickUp,
        BubblePop,
        ButtonClick,
        OptionsWoosh,
        QualityWoosh,
        ScoreCount,
        ScoreChainSuccess,
        ItemFireHiss,
        FrogEyeClap,
        FrogLick,
        FrogSurprise,
        FrogCroak,
        FrogGag,
        DragonFire,
        DragonSurprise,
        FishAppear,
        FishDisappear,
        PlantOpen,
        PlantClose,
        PlantEat,
        WaterSplash,
        WaterTouch,
        CrownWin,
        CrownLose,
        Hiscore
    }
}
