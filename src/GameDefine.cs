/*
 * Level event ids, cast to int and sent through GameEngine; Flower sends Level_FlowerFade, -75000,
 * when its lifetime runs out.
 */
namespace Caldetro.Proto.Yami
{
    public static class GameDefine
    {
        public enum GameEvent
        {
            Level_Result = -59000,
            Level_Score = -59001,
            Level_SpawnFlower = -70000,
            Level_EatingFlower = -71000,
            Level_FlowerHide = -72000,
            Level_ResetFlower = -73000,
            Level_FinFlowerAlert = -74000,
            Level_FlowerFade = -75000,
            Level_FinFlowerHide = -76000
        }
    }
}
