/*
 * Central event hub. One scene component holds a delegate field for each game notification
 * (purchases, ads, gold, hero actions, the tile board, waves), and a matching static On… method
 * lets any code raise that notification without holding a reference to the hub. Each static raiser
 * goes through Instance, which finds the hub with FindObjectOfType and caches it, and then invokes
 * the field only when it has subscribers. Listeners attach with += on the public fields. The back
 * action is the exception: it goes through an event whose accessors refuse duplicate handlers.
 * OnDestroy nulls most fields, and only the four ad raisers check Instance for null before using
 * it.
 */
using UnityEngine;
using System;
using System.Linq;

public class TELROZOEvents : MonoBehaviour
{ 
	/// <summary>
	/// Static, so it is shared by every raiser below and keeps its value across scene loads even
	/// after the component it points to is gone.
	/// </summary>
	static TELROZOEvents _instance;
	/// <summary>
	/// Finds the hub lazily and caches it. Unity's overloaded null check makes a destroyed hub
	/// compare equal to null, so the next access searches the scene again. This returns null when
	/// no TELROZOEvents exists in the loaded scenes.
	/// </summary>
	public static TELROZOEvents Instance { get { if (null == _instance) { _instance = FindObjectOfType<TELROZOEvents>(); } return _instance; } }

	/// <summary>
	/// Private backing delegate for onBackEvent. Unlike the other notifications, code outside this
	/// class cannot assign it or invoke it directly; it can only use the accessors and OnBackEvent.
	/// </summary>
	System.Action _BackActionEventHandler;

	/// <summary>
	/// The custom accessors make subscription idempotent. Adding the same handler twice leaves one
	/// copy, so OnBackEvent calls it once.
	/// </summary>
	public event System.Action onBackEvent
	{
		add {
			
			// When the field is null, the first test short-circuits, so GetInvocationList is never
			// called on null. Contains uses delegate equality, which matches on both method and
			// target.
			if (_BackActionEventHandler == null || _BackActionEventHandler.GetInvocationList().Contains (value) == false) {
				_BackActionEventHandler += value;
			}
		}
		remove {
			// Removing a handler that was never added does nothing. Removing the last handler sets
			// the field back to null, which OnBackEvent reads as having no listeners.
			if (_BackActionEventHandler != null && _BackActionEventHandler.GetInvocationList().Contains (value)) {
				_BackActionEventHandler -= value;
			}
		}
	}

	/// <summary>
	/// Reads Instance twice. If no hub exists in the loaded scenes, Instance is null and the field
	/// access throws NullReferenceException, so a hub must be present before this is called.
	/// Handlers run in the order they were added.
	/// </summary>
	public static void OnBackEvent() { if(null != Instance._BackActionEventHandler) { Instance._BackActionEventHandler(); } }



	/// <summary>
	/// Nulls the public delegate fields so the destroyed hub no longer references its subscribers.
	/// Not every field is listed: the back handler, onStopMoving, onModalEnable, onModalDisable,
	/// onRunToWaveTarget and onReshuffleBoard keep theirs. A replacement hub found later by
	/// Instance has its own separate fields, so listeners of this hub are not carried over.
	/// </summary>
	void OnDestroy() 
	{
		onWeaponSold 				= null;
		onItemPurchaseFailed		= null;
		onItemPurchaseSuccess 		= null;
		onMysteryGiftClosed 		= null;
		onStoreClosed 				= null;
		onLanguageChanged			= null;
		onScreenshotTaken			= null;
		onAdClosed 					= null;
		onAdDisplayed 				= null;
		onAdDidntPlay 				= null;
		onAdAvailabilityChanged 	= null;
		onGameOver					= null;
		onAudioFadedOut				= null;
		onAudioFadedIn				= null;
		onGooglePlayReady			= null;
		onMultiplyPowerupDisabled	= null;
		onMultiplyPowerupEnabled	= null;
		onHeroDefend				= null;
		onHeroTakeDamage			= null;
		onEnemyTakeDamage			= null;
		onSetDamageToEnemyText		= null;
		onSetEffect					= null;
		onHeroSetWeaponEffect		= null;
		onSpawnCollectable			= null;
		onGameStart					= null;
		onEnableTiles				= null;
		onChainReactionStart		= null;
		onFakeGoldUpdate			= null;
		onGoldUpdated				= null;
		onGemsUpdated				= null;
		onTileDestructionStarts		= null;
		onRevertFromOverride		= null;
		onAchievementUnlocked		= null;
		onAchievementDisplayed		= null;
		onCheckMysteryBoxOnReturnFromGame	= null;
		onSelectScene				= null;
		onHeroReachesDestination	= null;
		onHeroMeleeAttackStarts		= null;
		onHeroReachesHome 			= null;
		onHeroAttackCompleted 		= null;
		onHeroRunOn 				= null;
		onHeroRunOnComplete			= null;
		onHeroMeleeAttack 			= null;
		onOverrideTileFades			= null;
		onClearOverrideTiles		= null;
		onHeroDied 					= null;
		onVictory 					= null;
		onFlee 						= null;
		onRevive 					= null;
		onReturnToGame 				= null;
		onFleeComplete 				= null;
		onDialogueEnded				= null;
		onCheckTriggers				= null;
		onTilesHaveSettled			= null;
		onTileSelectionVerify		= null;
		onShowLevelUp				= null;
		onShowResults				= null;
		onDealTurnBasedDamage		= null;
		onDealDamageToEnemy			= null;
		onUpdateTileTimer			= null;
		onNukeExploded				= null;
		onNewInfection				= null;
		onRunToWaveCommense			= null;
		onRunToWaveComplete			= null;
		onRemainingMovesChange		= null;
		onEnemyKilled				= null;
		onTileCleared				= null;
	}

	/// <summary>
	/// These are public fields rather than events. Any code can subscribe with +=, but a plain =
	/// from anywhere replaces every existing subscriber, and outside code can also invoke the field
	/// directly.
	/// </summary>
	public System.Action<DBTypes.ACHIEVEMENTS.eID>	onAchievementUnlocked;
	/// <summary>
	/// Unlike the other raisers, this one writes the hub and the achievement id to the Unity
	/// console on every call, whether or not anyone is subscribed.
	/// </summary>
	public static void OnAchievementUnlocked(DBTypes.ACHIEVEMENTS.eID kind) { Debug.Log("Instance "  + Instance  + " : " + kind);  if(null != Instance.onAchievementUnlocked) { Instance.onAchievementUnlocked(kind); } }

	public System.Action<DBTypes.ACHIEVEMENTS.eID>	onAchievementDisplayed;
	public static void OnAchievementDisplayed(DBTypes.ACHIEVEMENTS.eID kind) { if(null != Instance.onAchievementDisplayed) { Instance.onAchievementDisplayed(kind);} }

	/// <summary>
	/// Listeners receive the TELROZOTile passed to OnSpawnCollectable, unchanged.
	/// </summary>
	public System.Action<TELROZOTile>	onSpawnCollectable;
	public static void OnSpawnCollectable(TELROZOTile kind		) { if(null != Instance.onSpawnCollectable) { Instance.onSpawnCollectable(kind); } }
	public System.Action<DBTypes.WEAPONS>	onWeaponSold;
	public System.Action<int> 		onLanguageChanged;
	public System.Action<int> 		onHeroDefend;
	public System.Action<int> 		onScreenshotTaken;
	public System.Action<int>		onHeroTakeDamage;
	public System.Action<int>		onSetDamageToEnemyText;
	/// <summary>
	/// This pattern is shared by the raisers: test the field for null, then invoke it. Each read of
	/// Instance runs a FindObjectOfType scene search whenever the cached reference is null.
	/// </summary>
	public static void OnHeroTakeDamage(int damage)					 { if(null != Instance.onHeroTakeDamage) { Instance.onHeroTakeDamage(damage);} }

	/// <summary>
	/// Listeners get both the damage amount and the enemy it applies to, while
	/// OnSetDamageToEnemyText passes only the number.
	/// </summary>
	public System.Action<int, TELROZOCharacterEnemy>	onEnemyTakeDamage;
	public static void OnEnemyTakeDamage(int damage, TELROZOCharacterEnemy e) 	 { if(null != Instance.onEnemyTakeDamage) { Instance.onEnemyTakeDamage(damage, e);} }
	public System.Action<int>		onGoldUpdated;
	public System.Action<int>		onFakeGoldUpdate;
	public System.Action<int>		onGemsUpdated;
	public System.Action<eTELROZOLevelNames> onCheckMysteryBoxOnReturnFromGame;
	public System.Action<eTELROZOLevelNames> onSelectScene;
	/// <summary>
	/// Carries a string and an int, which OnSetEffect forwards as name and level in that order.
	/// </summary>
	public System.Action<string,int>	onSetEffect;
	public static void OnSetDamageToEnemyText(int damage)			 { if(null != Instance.onSetDamageToEnemyText) { Instance.onSetDamageToEnemyText(damage);} }
	public static void OnSetEffect(string name, int level) 			 { if(null != Instance.onSetEffect) { Instance.onSetEffect(name, level);} }
	public static void OnScreenshotTaken(int index)					 	 { if(null != Instance.onScreenshotTaken) { Instance.onScreenshotTaken(index);} }
	public System.Action<string> 	onItemPurchaseSuccess;
	public System.Action<string> 	onOverrideTileFades;
	public System.Action<string> 	onClearOverrideTiles;
	/// <summary>
	/// A failure carries the item string plus an int code, whereas onItemPurchaseSuccess carries
	/// only the item.
	/// </summary>
	public System.Action<string,int>	onItemPurchaseFailed;
	public System.Action<eTileActiveState>	onRevertFromOverride;
	public System.Action<float>		onRevive;
	public System.Action<int>		onRunToWaveTarget;
	public System.Action<int,int>	onHeroSetWeaponEffect;
	/// <summary>
	/// Passes the type and count arguments through unchanged. The hub itself does no checking of
	/// their range.
	/// </summary>
	public static void OnHeroSetWeaponEffect(int type, int count)	 { if(null != Instance.onHeroSetWeaponEffect) { Instance.onHeroSetWeaponEffect(type, count);} }
	public static void OnRevertFromOverride(eTileActiveState mode)	 { if(null != Instance.onRevertFromOverride) { Instance.onRevertFromOverride(mode);} }
	/// <summary>
	/// The int is forwarded as given; the hub attaches no meaning to it beyond passing it on.
	/// </summary>
	public static void OnLanguageChanged(int count)					 { if(null != Instance.onLanguageChanged) { Instance.onLanguageChanged(count);} }
	public static void OnMultiplyPowerupDisabled(DBTypes.POWERUPS.eElement e)	{ if(null != Instance.onMultiplyPowerupDisabled) { Instance.onMultiplyPowerupDisabled(e);} }
	public static void OnMultiplyPowerupEnabled(DBTypes.POWERUPS.eElement e)	{ if(null != Instance.onMultiplyPowerupEnabled) { Instance.onMultiplyPowerupEnabled(e);} }
	public System.Action<bool>		onGooglePlayReady;
	public System.Action<bool>		onEnableTiles;
	public System.Action<DBTypes.POWERUPS.eElement>	onMultiplyPowerupEnabled;
	public System.Action<DBTypes.POWERUPS.eElement>	onMultiplyPowerupDisabled;
	/// <summary>
	/// The parameterless notifications below carry no payload, so listeners must read any state
	/// they need from elsewhere.
	/// </summary>
	public System.Action 			onMysteryGiftClosed;
	public System.Action 			onStoreClosed;
	public System.Action 			onAdClosed;
	public System.Action			onAdDisplayed;
	public System.Action			onAdDidntPlay;
	public System.Action 			onAdAvailabilityChanged;
	public System.Action 			onGameOver;
	public System.Action			onAudioFadedOut;
	public System.Action			onAudioFadedIn;
	/// <summary>
	/// Raised by OnStopMoving further down.
	/// </summary>
	public System.Action			onStopMoving;
	public System.Action			onChainReactionStart;
	public System.Action			onGameStart;
	public System.Action			onTileDestructionStarts;
	public System.Action			onTileSelectionVerify;
	/// <summary>
	/// This pair is raised by OnModalEnable and OnModalDisable.
	/// </summary>
	public System.Action			onModalEnable;
	public System.Action			onModalDisable;

	public System.Action			onHeroReachesDestination;
	public System.Action			onHeroMeleeAttackStarts;
	public System.Action			onHeroReachesHome;
	public System.Action			onHeroAttackCompleted;
	public System.Action			onHeroRunOn;
	public System.Action 			onHeroRunOnComplete;
	public System.Action 			onHeroMeleeAttack;
	public System.Action 			onHeroDied;
	public System.Action 			onVictory;
	public System.Action 			onFlee;
	public System.Action 			onReturnToGame;
	public System.Action 			onFleeComplete;
	public System.Action			onDialogueEnded;
	public System.Action			onCheckTriggers;
	/// <summary>
	/// Passes the killed enemy so listeners can tell which one was removed.
	/// </summary>
	public System.Action<TELROZOCharacterEnemy>	onEnemyKilled;

	public System.Action onTilesHaveSettled;
	/// <summary>
	/// Raised by OnReshuffleBoard near the end of the class.
	/// </summary>
	public System.Action onReshuffleBoard;
	public System.Action<DBTypes.TILES>	onTileCleared;
	public System.Action onShowLevelUp;
	public System.Action onShowResults;

	public System.Action onDealTurnBasedDamage;
	public System.Action onDealDamageToEnemy;
	public System.Action onUpdateTileTimer;
	public System.Action onNukeExploded;
	public System.Action onNewInfection;
	public System.Action onRunToWaveCommense;
	public System.Action onRunToWaveComplete;
	public System.Action onRemainingMovesChange;

	/// <summary>
	/// These wave and damage raisers follow the same unguarded pattern. They throw
	/// NullReferenceException if no hub exists.
	/// </summary>
	public static void OnShowLevelUp()								{ if(null != Instance.onShowLevelUp) { Instance.onShowLevelUp();} }
	public static void OnShowResults()								{ if(null != Instance.onShowResults) { Instance.onShowResults();} }
	public static void OnDealTurnBasedDamage()						{ if(null != Instance.onDealTurnBasedDamage) { Instance.onDealTurnBasedDamage();} }
	public static void OnDealDamageToEnemy()						{ if(null != Instance.onDealDamageToEnemy) { Instance.onDealDamageToEnemy();} }
	public static void OnUpdateTileTimer()							{ if(null != Instance.onUpdateTileTimer) { Instance.onUpdateTileTimer();} }
	public static void OnNukeExploded()								{ if(null != Instance.onNukeExploded) { Instance.onNukeExploded();} }
	public static void OnNewInfection()								{ if(null != Instance.onNewInfection) { Instance.onNewInfection();} }
	public static void OnRunToWaveCommense()						{ if(null != Instance.onRunToWaveCommense) { Instance.onRunToWaveCommense();} }
	public static void OnRunToWaveComplete()						{ if(null != Instance.onRunToWaveComplete) { Instance.onRunToWaveComplete();} }
	public static void OnRemainingMovesChange()						{ if(null != Instance.onRemainingMovesChange) { Instance.onRemainingMovesChange();} }



	/// <summary>
	/// Purchase and store raisers forward their arguments exactly as received, in the same order.
	/// </summary>
	public static void OnWeaponSold(DBTypes.WEAPONS weapon)			{ if (null != Instance.onWeaponSold) { Instance.onWeaponSold(weapon); } }
	public static void OnItemPurchaseFailed(string item, int err)	{ if (null != Instance.onItemPurchaseFailed) { Instance.onItemPurchaseFailed(item, err); } }
	public static void OnItemPurchaseSuccess(string item)			{ if (null != Instance.onItemPurchaseSuccess) { Instance.onItemPurchaseSuccess(item); } }
	public static void OnMysteryGiftClosed()						{ if (null != Instance.onMysteryGiftClosed) { Instance.onMysteryGiftClosed(); } }
	public static void OnStoreClosed()								{ if (null != Instance.onStoreClosed) { Instance.onStoreClosed(); } }
	public static void OnChainReactionStart()						{ if (null != Instance.onChainReactionStart) { Instance.onChainReactionStart(); } }
	public static void OnStopMoving()								{ if (null != Instance.onStopMoving) { Instance.onStopMoving(); } }
	public static void OnGameOver()									{ if (null != Instance.onGameOver) { Instance.onGameOver(); } }
	public static void OnGameStart()								{ if (null != Instance.onGameStart) { Instance.onGameStart(); } }
	public static void OnAudioFadedOut()							{ if (null != Instance.onAudioFadedOut) { Instance.onAudioFadedOut(); } }
	public static void OnAudioFadedIn()								{ if (null != Instance.onAudioFadedIn) { Instance.onAudioFadedIn(); } }
	public static void OnTileDestructionStarts()					{ if (null != Instance.onTileDestructionStarts) { Instance.onTileDestructionStarts(); } }
	public static void OnClearOverrideTiles(string state)			{ if (null != Instance.onClearOverrideTiles) { Instance.onClearOverrideTiles(state); } }
	public static void OnOverrideTileFades(string tiles)			{ if (null != Instance.onOverrideTileFades) { Instance.onOverrideTileFades(tiles); } }
	public static void OnEnableTiles(bool enabled_)					{ if (null != Instance.onEnableTiles) { Instance.onEnableTiles(enabled_); } }

	public static void OnGooglePlayReady(bool enabled_)				{ if (null != Instance.onGooglePlayReady) { Instance.onGooglePlayReady(enabled_); } }

	/// <summary>
	/// The raiser's name is shorter than the field it fires: OnCheckMysteryBox invokes
	/// onCheckMysteryBoxOnReturnFromGame.
	/// </summary>
	public static void OnCheckMysteryBox(eTELROZOLevelNames n)	 		{ if(null != Instance.onCheckMysteryBoxOnReturnFromGame) { Instance.onCheckMysteryBoxOnReturnFromGame(n);} }
	public static void OnSelectScene(eTELROZOLevelNames name)			{ if(null != Instance.onSelectScene) { Instance.onSelectScene(name);} }

	/// <summary>
	/// The ad raisers check Instance first, so when no hub is in the scene they return quietly
	/// instead of throwing. Instance is still read three times per call.
	/// </summary>
	public static void OnAdClosed() { if (null != Instance && null != Instance.onAdClosed) { Instance.onAdClosed(); } }
	public static void OnAdDisplayed() { if (null != Instance && null != Instance.onAdDisplayed) { Instance.onAdDisplayed(); } }
	public static void OnAdDidntPlay() { if (null != Instance && null != Instance.onAdDidntPlay) { Instance.onAdDidntPlay(); } }
	public static void OnAdAvailabilityChanged() { if (null != Instance && null != Instance.onAdAvailabilityChanged) { Instance.onAdAvailabilityChanged(); } } 
	/// <summary>
	/// The modal raisers lack the Instance check used by the ad raisers just above, so they need a
	/// hub to exist.
	/// </summary>
	public static void OnModalEnable() { if (null != Instance.onModalEnable) { Instance.onModalEnable(); } }
	public static void OnModalDisable() { if (null != Instance.onModalDisable) { Instance.onModalDisable(); } }


	/// <summary>
	/// onFakeGoldUpdate and onGoldUpdated are separate fields, so a listener on one does not hear
	/// the other.
	/// </summary>
	public static void OnRunToWaveTarget(int count)					 { if (null != Instance.onRunToWaveTarget) { Instance.onRunToWaveTarget(count); } }
	public static void OnFakeGoldUpdate(int count)					 { if (null != Instance.onFakeGoldUpdate) { Instance.onFakeGoldUpdate(count); } }
	public static void OnGoldUpdated(int count)						 { if (null != Instance.onGoldUpdated) { Instance.onGoldUpdated(count); } }
	public static void OnGemsUpdated(int count)						 { if (null != Instance.onGemsUpdated) { Instance.onGemsUpdated(count); } }

	/// <summary>
	/// Hero movement and combat raisers each fire a single field with no payload, except
	/// OnHeroDefend, which passes its int.
	/// </summary>
	public static void OnHeroReachesDestination() { if(null != Instance.onHeroReachesDestination) { Instance.onHeroReachesDestination();} }
	public static void OnHeroMeleeAttackStarts() { if(null != Instance.onHeroMeleeAttackStarts) { Instance.onHeroMeleeAttackStarts();} }
	public static void OnHeroReachesHome() { if(null != Instance.onHeroReachesHome) { Instance.onHeroReachesHome();} }
	public static void OnHeroAttackCompleted() { if(null != Instance.onHeroAttackCompleted) { Instance.onHeroAttackCompleted();} }
	public static void OnHeroDefend(int count) { if(null != Instance.onHeroDefend) { Instance.onHeroDefend(count);} }
	public static void OnHeroRunOn() { if(null != Instance.onHeroRunOn) { Instance.onHeroRunOn();} }
	public static void OnHeroRunOnComplete() { if(null != Instance.onHeroRunOnComplete) { Instance.onHeroRunOnComplete();} }
	public static void OnHeroMeleeAttack() { if(null != Instance.onHeroMeleeAttack) { Instance.onHeroMeleeAttack();} }
	public static void OnHeroDied() { if(null != Instance.onHeroDied) { Instance.onHeroDied();} }
	public static void OnVictory() { if(null != Instance.onVictory) { Instance.onVictory();} }
	public static void OnFlee() { if(null != Instance.onFlee) { Instance.onFlee();} }
	/// <summary>
	/// The only raiser with a float payload, which it forwards as given.
	/// </summary>
	public static void OnRevive(float value) { if(null != Instance.onRevive) { Instance.onRevive(value);} }
	public static void OnReturnToGame() { if(null != Instance.onReturnToGame) { Instance.onReturnToGame();} }
	public static void OnFleeComplete() { if(null != Instance.onFleeComplete) { Instance.onFleeComplete();} }
	public static void OnDialogueEnded() { if(null != Instance.onDialogueEnded) { Instance.onDialogueEnded();} }
	public static void OnCheckTriggers() { if(null != Instance.onCheckTriggers) { Instance.onCheckTriggers();} }
	public static void OnTilesHaveSettled() { if(null != Instance.onTilesHaveSettled) { Instance.onTilesHaveSettled();} }
	public static void OnTileSelectionVerify() { if(null != Instance.onTileSelectionVerify) { Instance.onTileSelectionVerify();} }
	public static void OnReshuffleBoard() { if(null != Instance.onReshuffleBoard) { Instance.onReshuffleBoard();} }
	public static void OnEnemyKilled(TELROZOCharacterEnemy m) { if(null != Instance.onEnemyKilled) { Instance.onEnemyKilled(m);} }
	/// <summary>
	/// Forwards the DBTypes.TILES value of the cleared tile to listeners.
	/// </summary>
	public static void OnTileCleared(DBTypes.TILES m) { if(null != Instance.onTileCleared) { Instance.onTileCleared(m);} }
}
