using System;
using LionRush.PortalAPI.Data;

namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using Drarevio.Library.Data;
    using Drarevio.Library.Event;
    using GameData.LionRush;
    using UnityEngine;

    /// <summary>
    /// The daily-spin wheel. Its spin button calls Spin, which asks for the spin's price through
    /// SpunDailySpin; once paid, the wheel lands on one of its DailySpinBonusSlots, gives that
    /// prize and shows the bonus confirmation.
    /// Prices are the game data's DailySpinCondition rows in order: a row prices SpinAmount spins
    /// of a spin period and the last row any spin after those. A period starts with its first
    /// spin and lasts the first row's Interval in hours; a won step multiplier runs out with it.
    /// </summary>
    public class DailySpinWheel : MonoBehaviour, ISyncSpinData
    {
        public DailySpinBonusConfirm BonusConfirm;

        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// Set from a spin until its prize is confirmed or its payment failed; taps in between
        /// are ignored.
        /// </summary>
        private bool spinning;

        public void Spin()
        {
            if (spinning)
            {
                return;
            }
            spinning = true;
            AudioPlayerManager.SFXPlayer.Play(SFXFrontEnd.SpinningWheel);

            GameMessage message = GameMessageHelper.GetMessage(GameMessageKey.SpunDailySpin, GetPrice().ToString());
            message.Sender = gameObject;
            GameMessenger.SendMessage(message);
        }

        void ISyncSpinData.OnPayed(bool success)
        {
            if (!success)
            {
                spinning = false;
                return;
            }

            CountSpin(GamePersistent.GetCacheInterface.DailySpin);

            DailySpinBonusSlot[] slots = GetComponentsInChildren<DailySpinBonusSlot>();
            DailySpinBonusSlot slot = slots[random.Next(slots.Length)];
            GivePrize(slot);

            BonusConfirm.Show(slot, () => spinning = false);
            AnalyticsManager.TrackSpunWheel(slot.Bonus.GetDescriptor().Description);
        }

        private int GetPrice()
        {
            SpinData spin = GamePersistent.GetCacheInterface.DailySpin;
            int spinsBefore = IsNewPeriod(spin) ? 0 : (spin.Count ?? 0);
            int price = 0;

            foreach (DailySpinCondition condition in GameDataManager<DailySpinCondition>.List)
            {
                price = condition.Price;
                if (spinsBefore < condition.SpinAmount)
                {
                    break;
                }
                spinsBefore -= condition.SpinAmount;
            }

            return price;
        }

        private static bool IsNewPeriod(SpinData spin)
        {
            return spin.ResetAt == null || spin.ResetAt <= DateTime.UtcNow;
        }

        private void CountSpin(SpinData spin)
        {
            if (IsNewPeriod(spin))
            {
                spin.Count = 0;
                spin.Time = DateTime.UtcNow;
                spin.ResetAt = spin.Time.Value.AddHours(GameDataManager<DailySpinCondition>.List[0].Interval);
            }
            spin.Count = (short)((spin.Count ?? 0) + 1);
        }

        /// <summary>
        /// The prize is kept locally and, when signed in, uploaded with the coins it adds.
        /// </summary>
        private void GivePrize(DailySpinBonusSlot slot)
        {
            ILocalPersistent cache = GamePersistent.GetCacheInterface;
            int coins = 0;

            switch (slot.Bonus)
            {
                case SpinBonusType.FreeCoin:
                    coins = slot.Amount;
                    cache.PlayerProfile.TreasurePoint += coins;
                    break;
                case SpinBonusType.StepMultiplier:
                    cache.InventoryTopupStepMultiplier((short)slot.Amount);
                    break;
                case SpinBonusType.ReviveToken:
                    cache.InventoryTopupReviveToken((short)slot.Amount);
                    break;
            }

            cache.CacheAll();
            GamePersistent.GetServerCacheInterface.TrySetWorldProgress(coins);
        }
    }
}
