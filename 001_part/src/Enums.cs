//This script is for all enums
using UnityEngine;

[System.Serializable]
public enum ItemTypes
{
	food,
	drink,
	livingRoomFurniture,
	gymFurniture,
	studyFurniture,
	/// <summary>
	/// Setting clothing to 6 leaves 5 unused, so the later members follow from 6: book is 7,
	/// decoration 8 and script 9, while food through studyFurniture run 0 to 4.
	/// </summary>
	clothing = 6,
	book,
	decoration,
	script
}

[System.Serializable]
public enum ItemStates
{
	useable,
	removeItem
}

[System.Serializable]
public enum reqDisplays
{
	/// <summary>
	/// The first six members, hunger through hygiene, take 0 to 5 in the same order as StatusBars,
	/// so a cast between the two enums lines up only for those six.
	/// </summary>
	hunger,
	sleep,
	smart,
	fitness,
	entertainment,
	hygiene,
	wearSuit,
	wearHat,
	wearMask,
	readBook,
	readScript
}

[System.Serializable]
public enum Categories
{
	Food,
	Clothing,
	Gym,
	Library,
	Furniture,
	Decoration
}

[System.Serializable]
public enum DecorationTypes
{
	livingRoom,
	gym,
	study,
	wallpaper,
	floor
}

[System.Serializable]
public enum ScrollDir
{
	horizontal,
	vertical
}

[System.Serializable]
public enum SortTypes
{
	ascending, 
	descending
}

[System.Serializable]
public enum ClothingTypes
{
	suit,
	hat,
	mask
}

[System.Serializable]
public enum StudyFurnitureTypes
{
	studyChair,
	desk,
	bookCase,
	computerChair
};

[System.Serializable]
public enum GymFurnitureTypes
{
	gymSlot1,
	gymSlot2
};

/// <summary>
/// Being internal, this enum can be used only inside its own assembly, unlike the public enums
/// here.
/// </summary>
[System.Serializable]
internal enum WRoom
{
	living,
	office,
	gym
}

[System.Serializable]
public enum WallpaperTypes
{
	/// <summary>
	/// No member is 0, so a default WallpaperTypes value, which is 0, matches no named member.
	/// </summary>
	wallpaper = 1,
	floor = 2
}

[System.Serializable]
public enum LivingRoomFurnitureTypes
{
	sofa,
	tv
};

[System.Serializable]
public enum RoomTypes
{
	/// <summary>
	/// dummyRoom takes 0, so livingRoom is 1 here but 0 in Rooms, and casting between RoomTypes and
	/// Rooms shifts every room by one.
	/// </summary>
	dummyRoom,
	livingRoom,
	gymRoom,
	studyRoom
}

[System.Serializable]
public enum Rooms 
{
	livingRoom,
	gym,
	study
}

[System.Serializable]
public enum StatusBars
{
	hunger,
	sleep,
	smart,
	fitness,
	entertainment,
	hygiene
}

[System.Serializable]
public enum ScrollBarScrollAxis
{
	horizontal,
	vertical
};

[System.Serializable]
public enum State 
{Idling, 
 Sleeping, 
 Eating, 
 Reading, 
 TakingShower,
 /// <summary>
 /// Dummy comes last, with value 5.
 /// </summary>
 Dummy};
 
[System.Serializable]
public enum StatTiers 
{
	/// <summary>
	/// Tiers rise from veryPoor at 0 to veryGood at 4, so a higher integer means a better tier.
	/// </summary>
	veryPoor, 
	poor, 
	average, 
	good, 
	veryGood
};

[System.Serializable]
public enum MessageTypes 
{
	task, 
	tip
};

[System.Serializable]
public enum MessageFilterTypes 
{
	/// <summary>
	/// all takes 0, so task is 1 and tip is 2, one more than the same names in MessageTypes.
	/// </summary>
	all,
	task, 
	tip
};

[System.Serializable]
public enum InventoryFields
{
	/// <summary>
	/// Members take 0 upward in declared order, so inserting or reordering one changes every later
	/// value wherever these are cast to or stored as integers.
	/// </summary>
	id,
	typeID,
	subTypeID,
	name,
	quantity,
	imgFile,
	mdlFile,
	value,
	cycle,
	xpChng,
	sceneID,
	actionID,
	isConsumable,
	deleteFlag
}

[System.Serializable]
public enum Currencies 
{
	silver, 
	gold
}

[System.Serializable]
public enum PurchasableReceiptFields
{
	id,
	deviceID, 
	purchasableID, 
	quantity, 
	currency, 
	cost, 
	purchaseDate
}

[System.Serializable]
public enum Tiers 
{
	normal, 
	deluxe, 
	luxury
}

[System.Serializable]
public enum PurchasableFields
{
	id,
	typeID,
	subtypeID,
	name,
	silver,
	gold,
	xpLevel,
	value,
	cycle,
	tierID,
	imgFile,
	mdlFile,
	availableDate,
	deadDate,
	isConsumable,
	assetsLocal,
	deleteFlag,
	lastUpdated
}

[System.Serializable]
public enum ReadBooksFields
{
	readBooksID,
	bookID,
	dateLastRead,
	readRefreshTime
}

[System.Serializable]
public enum CelebStatus 
{
	/// <summary>
	/// zList at 0 up to aList at 4 puts the statuses in rising order, so integer comparison ranks
	/// them.
	/// </summary>
	zList, 
	dList, 
	cList, 
	bList, 
	aList
}

[System.Serializable]
public enum TaskFields
{
	id,
	typeID,
	title,
	description,
	adminOverride,
	xp,
	silver,
	gold,
	celebChng,
	reqs,
	basicReqs,
	royalties,
	trainingTime,
	awardCeremony,
	fanConvention,
	celebStatus,
	inactive,
	availableFrom,
	deleteFlag,
	lastUpdated,
	readScript
}

[System.Serializable]
public enum stats
{
	garsadexID,
	mobileDeviceID,
	hunger,
	sleep,
	fitness,
	hygiene,
	entertainment,
	smart,
	social,
	startDate,
	currentAction,
	currentOutfit,
	currentHat,
	currentMask,
	currentScene,
	lastUpdate,
	gold,
	silver,
	xp,
	xp_part
}

[System.Serializable]
public enum PhoneUpdateFields 
{
	id,
	lastUpdate
}

[System.Serializable]
public enum PhoneMessageFields
{
	id, 
	typeID, 
	linkedID, 
	deleted, 
	read, 
	lastUpdate
}

[System.Serializable]
public enum TipFields
{
	tipsID,
	title,
	description,
	deleteFlag,
	lastUpdated
}

[System.Serializable]
public enum TipTypes 
{
	introduction1,
	introduction2,
	stats1,
	stats2,
	celebStatus,
	currency,
	reachedAListCeleb,
	actions,
	phone1,
	/// <summary>
	/// phone1 is 8, so setting inventory to 10 leaves 9 unused; the members after it count on from
	/// 10, ending with blank at 30.
	/// </summary>
	inventory = 10,
	shop,
	readingBooks,
	directInteractions,
	blockTask,
	sharingThanks,
	noSharingConnection,
	availableSoon,
	cantAfford,
	minHappiness,
	alreadyEquipped,
	storeKitError,
	alreadyPurchased,
	wontGetDressed,
	taskOuttaTime,
	socialNetworkLogout,
	pressFacebookButton,
	pressTwitterButton,
	onlyGold,
	noQuantity,
	blank
}

[System.Serializable]
public enum Effect
{
	/// <summary>
	/// shock starts at 1, making sweat 2 and leaving 0, the default value, unnamed.
	/// </summary>
	shock = 1,
	sweat,
}

[System.Serializable]
public enum TaskTypes
{
	film,
	recurring,
	bonus
}

[System.Serializable]
public enum TaskHistoryFields
{
	id,
	dateIssued,
	active,
	dateAccepted,
	dateCompleted,
	success,
	awardCeremony,
	fanConvention,
	taskID,
	taskStatus
}

[System.Serializable]
public enum TaskStatuses 
{
	unactivated,
	inProgress,
	complete, 
	failed, 
	outtaTime,
	rejected
}
