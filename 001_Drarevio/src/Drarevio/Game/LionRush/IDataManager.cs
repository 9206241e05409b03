
namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Score and coin counters. Amounts come in as int or float, but the totals are read back as
	/// long, so a total can grow past the int range even though a single adjustment cannot.
	/// </summary>
	public interface IDataManager {
		float Score { get; }

		/// <summary>
		/// The amount is a float, so fractional points can add up even though GetScore returns a
		/// whole long.
		/// </summary>
		void AddToScore(float amount);

		/// <summary>
		/// Used to determine the final score with a multiplier if
		/// necessary.
		/// </summary>
		/// <param name="withMultiplier">Should the score be multiplied
		/// by the player's set score multiplier.</param>
		/// <returns>The leena score.</returns>
		long GetScore(bool withMultiplier = false);

		/// <summary>
		/// Called when a player collides with an obstacle in order
		/// to determine collision count.
		/// </summary>
		void ObstacleCollision();

		/// <summary>
		/// Number of collisions recorded through ObstacleCollision.
		/// </summary>
		int GetCollisionCount();

		/// <summary>
		/// Add to the level's coin count.  These coins are lost if
		/// the player dies during the run.
		/// </summary>
		/// <param name="amount">Amount.</param>
		void AddToCoins(int amount);

		/// <summary>
		/// Get the level's coin count.
		/// </summary>
		/// <returns>The level coins.</returns>
		long GetLevelCoins();

		/// <summary>
		/// Adjusts (adds or subtracts the value) to leena's total coin count.
		/// </summary>
		/// <param name="amount">Amount.</param>
		void AdjustTotalCoins(int amount);

		/// <summary>
		/// Get leena's total coins. These are the 'permanent' coins
		/// collected in the game.
		/// </summary>
		/// <returns>The total coins.</returns>
		long GetTotalCoins();

		/// <summary>
		/// Gets the high score.
		/// </summary>
		long GetHighScore();

		/// <summary>
		/// Gets the play count.
		/// </summary>
		int GetPlayCount();

		/// <summary>
		/// Called when the player runs into an obstacle and dies.
		/// </summary>
		void GameOver();

		/// <summary>
		/// Called to reset all game values.
		/// </summary>
		void Reset();

		/// <summary>
		/// Replaces the InventoryItem structure for the given character.
		/// </summary>
		/// <param name="character">Character.</param>
		void PurchaseCharacter(int character);

		/// <summary>
		/// Gets the active character.
		/// </summary>
		/// <returns>The active character.</returns>
		int GetSelectedCharacter();

		/// <summary>
		/// Sets the active character.
		/// </summary>
		/// <param name="characterIndex">Character index.</param>
		void SetActiveCharacter(int characterIndex);
	}
}
