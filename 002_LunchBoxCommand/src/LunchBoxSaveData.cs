/*
 * Converts the lunch box editor state to and from the cached save data held by the GlobalObject
 * found in the scene. Record holds the current box, its foods, the divination and fortune values
 * and the named slots, and is built from FoodDataRecord and SlotData. Save maps live FoodObjects
 * and the Record's slots into CacheSave.Data.LunchBox, rounding floats to two decimals. It writes
 * only when the JSON form of that data changed. Load reverses the mapping into a fresh Record and
 * falls back to Record defaults when nothing is cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LunchBoxSaveData
{
    public class Record
    {
        public int divination_id;
        public DateTime divination_time;
        public int lunchbox_id;
        public List<FoodDataRecord> foodDataRecord;
        public int fortune_last_id;
        public int fortune_last_constans_id;
        public DateTime fortune_last_day;
        public int save_slot_open_level;
        public List<SlotData> slot_save_datas;

        /// <summary>
        /// These defaults are also what Load returns when nothing is cached: ids 0, the current
        /// game time, the initial box id, DateTime.MinValue as the last fortune day, and empty food
        /// and slot lists, so callers can loop over both lists without null checks.
        /// </summary>
        public Record()
        {
            divination_id = 0;
            divination_time = GameCtrl.GetNowDateTime();
            lunchbox_id = Constants.LUNCHBOX_BOX_INIT_ID;
            foodDataRecord = new List<FoodDataRecord>();
            fortune_last_id = 0;
            fortune_last_constans_id = 0;
            fortune_last_day = DateTime.MinValue;
            slot_save_datas = new List<SlotData>();
            save_slot_open_level = 0;
        }

        /// <summary>
        /// Stores the caller's list object itself, so later edits to that list show up in this
        /// Record.
        /// </summary>
        public void SetCurrentLunchboxData(int _lunchbox_id, List<FoodDataRecord> _foodDataRecord)
        {
            lunchbox_id = _lunchbox_id;
            foodDataRecord = _foodDataRecord;
        }
    }

    public class FoodDataRecord
    {
        public Vector2 position = new Vector2();
        public float scale;
        public float rotation;
        public int id;
        public DataLunchBox.eLUNCHBOX_TYPE type;
        public DataLunchBox.eLUNCHBOX_CATEGORY category;
        public Vector2 pixelRect;
        public float ScaleMin;
        public float ScaleMax;
        public int depth;

        public FoodDataRecord()
        { }

        public FoodDataRecord(FoodObject foodObj)
        {
            SetFoodObject(foodObj);
        }

        /// <summary>
        /// Copies field by field, so the record keeps the values at call time and does not follow
        /// later moves of the FoodObject.
        /// </summary>
        public void SetFoodObject(FoodObject foodObj)
        {
            position.x = foodObj.mPosition.x;
            position.y = foodObj.mPosition.y;
            scale = foodObj.mScale;
            rotation = foodObj.mRotation;
            id = foodObj.mFoodData.id;
            type = foodObj.mFoodData.type;
            category = foodObj.mFoodData.category;
            pixelRect.x = foodObj.mFoodData.pixelRect.x;
            pixelRect.y = foodObj.mFoodData.pixelRect.y;
            ScaleMin = foodObj.mFoodData.ScaleMin;
            ScaleMax = foodObj.mFoodData.ScaleMax;
            depth = foodObj.mFoodData.depth;
        }

        /// <summary>
        /// Every field is a value type (Vector2 is a struct, the rest are numbers and enums), so
        /// this shallow copy already gives a fully independent record.
        /// </summary>
        public FoodDataRecord Clone()
        {
            return (FoodDataRecord)MemberwiseClone();
        }
    }

    /// <summary>
    /// An unfilled slot has DateTime.MinValue as its save time and an empty name.
    /// </summary>
    public class SlotData
    {
        public int slot_id;
        public int box_id;
        public List<FoodDataRecord> foodObject_list = new List<FoodDataRecord>();
        public DateTime save_time = DateTime.MinValue;
        public string name = string.Empty;
    }

    /// <summary>
    /// Kept in a static field, so the GameObject named Global is searched for only while this field
    /// is null.
    /// </summary>
    private static GlobalObject mGlobalObject;
    protected static GlobalObject globalObject
    {
        get
        {
            if (mGlobalObject == null)
            {
                mGlobalObject = GameObject.Find("Global").GetComponent<GlobalObject>();
            }
            return mGlobalObject;
        }
    }

    /// <summary>
    /// Rounds to two decimals: 1.2345 becomes 123.45, Mathf.Round gives 123, and dividing gives
    /// 1.23. Exact halves go to the even number, so 0.125 becomes 12.5, then 12, then 0.12.
    /// </summary>
    private static float roundingDecimalPlaces2(float value)
    {
        return Mathf.Round(value * 100) / 100;
    }

    /// <summary>
    /// Float fields pass through the two-decimal rounding, ids and depth are copied as they are,
    /// and the enums are stored as ints.
    /// </summary>
    private static CacheSave.Data.LunchBox.Food exchgFoodDataRecord2CacheSaveDataFood(LunchBoxSaveData.FoodDataRecord food_data_record)
    {
        var ret =
            new CacheSave.Data.LunchBox.Food
            {
                mPosX = roundingDecimalPlaces2(food_data_record.position.x),
                mPosY = roundingDecimalPlaces2(food_data_record.position.y),
                mScale = roundingDecimalPlaces2(food_data_record.scale),
                mRot = roundingDecimalPlaces2(food_data_record.rotation),
                mId = food_data_record.id,
                mType = (int)food_data_record.type,
                mCategory = (int)food_data_record.category,
                mPixelRectW = roundingDecimalPlaces2(food_data_record.pixelRect.x),
                mPixelRectH = roundingDecimalPlaces2(food_data_record.pixelRect.y),
                mScaleMin = roundingDecimalPlaces2(food_data_record.ScaleMin),
                mScaleMax = roundingDecimalPlaces2(food_data_record.ScaleMax),
                mDepth = food_data_record.depth
            };

        return ret;
    }

    /// <summary>
    /// Same mapping as above, but read directly from a live FoodObject and its food data; Save uses
    /// it for the current box contents.
    /// </summary>
    private static CacheSave.Data.LunchBox.Food exchgFoodObject2CacheSaveDataFood(FoodObject food_object)
    {
        var ret =
            new CacheSave.Data.LunchBox.Food
            {
                mPosX = roundingDecimalPlaces2(food_object.mPosition.x),
                mPosY = roundingDecimalPlaces2(food_object.mPosition.y),
                mScale = roundingDecimalPlaces2(food_object.mScale),
                mRot = roundingDecimalPlaces2(food_object.mRotation),
                mId = food_object.mFoodData.id,
                mType = (int)food_object.mFoodData.type,
                mCategory = (int)food_object.mFoodData.category,
                mPixelRectW = roundingDecimalPlaces2(food_object.mFoodData.pixelRect.x),
                mPixelRectH = roundingDecimalPlaces2(food_object.mFoodData.pixelRect.y),
                mScaleMin = roundingDecimalPlaces2(food_object.mFoodData.ScaleMin),
                mScaleMax = roundingDecimalPlaces2(food_object.mFoodData.ScaleMax),
                mDepth = food_object.mFoodData.depth
            };

        return ret;
    }

    /// <summary>
    /// Reverse mapping for Load: floats are taken as stored with no rounding, and the stored ints
    /// are cast back to the enum types.
    /// </summary>
    private static LunchBoxSaveData.FoodDataRecord exchgCacheSaveDataFood2FoodDataRecord(CacheSave.Data.LunchBox.Food food)
    {
        var ret =
            new LunchBoxSaveData.FoodDataRecord
            {
                position = new Vector2(food.mPosX, food.mPosY),
                scale = food.mScale,
                rotation = food.mRot,
                id = food.mId,
                type = (DataLunchBox.eLUNCHBOX_TYPE)food.mType,
                category = (DataLunchBox.eLUNCHBOX_CATEGORY)food.mCategory,
                pixelRect = new Vector2(food.mPixelRectW, food.mPixelRectH),
                ScaleMin = food.mScaleMin,
                ScaleMax = food.mScaleMax,
                depth = food.mDepth
            };

        return ret;
    }

    /// <summary>
    /// The current box comes from lunchboxId and list, not from nowRecord's lunchbox_id or
    /// foodDataRecord, which this method never reads.
    /// </summary>
    public static void Save(int lunchboxId, List<FoodObject> list, LunchBoxSaveData.Record nowRecord)
    {
        CacheSave.Data.LunchBox cacheSaveData = globalObject.cacheSave.GetLunchBox();
        if (cacheSaveData == null)
        {
            cacheSaveData = new CacheSave.Data.LunchBox();
        }

        // シリアライズして前のデータとの整合性をとる
        string currentData = MiniJsonWrapper.ToJson(cacheSaveData);

        // The JSON above was taken before any field is overwritten. Because cacheSaveData can be
        // the object held by the cache, this order lets the final comparison see the previous
        // state.
        cacheSaveData.mDivinationId = nowRecord.divination_id;
        cacheSaveData.mDivinationTime = nowRecord.divination_time.ToString();
        cacheSaveData.mFortuneLastId = nowRecord.fortune_last_id;
        cacheSaveData.mFortuneLastConstansId = nowRecord.fortune_last_constans_id;
        cacheSaveData.mFortuneLastDay = nowRecord.fortune_last_day.ToString();
        cacheSaveData.mBoxId = lunchboxId;
        cacheSaveData.mFoodLists = new List<CacheSave.Data.LunchBox.Food>();
        cacheSaveData.mOutSizeCount = 0;
        cacheSaveData.mFoodLists.Clear();


        // mOutSizeCount is counted again from zero: each food whose IsOut() is true adds one, so
        // five foods with two out give 2.
        foreach (FoodObject foodObject in list)
        {
            cacheSaveData.mFoodLists.Add(exchgFoodObject2CacheSaveDataFood(foodObject));

            if (foodObject.IsOut())
            {
                cacheSaveData.mOutSizeCount++;
            }
        }

        cacheSaveData.mSaveSlotOpenLevel = nowRecord.save_slot_open_level;
        // Slots are rebuilt in full from nowRecord, in its list order, so a slot missing from
        // slot_save_datas is dropped from the cache.
        cacheSaveData.mDataLists.Clear();
        foreach (LunchBoxSaveData.SlotData slotData in nowRecord.slot_save_datas)
        {
            CacheSave.Data.LunchBox.Data saveData = new CacheSave.Data.LunchBox.Data();
            saveData.mBoxId = slotData.box_id;
            saveData.mSlotId = slotData.slot_id;
            saveData.mSaveTime = slotData.save_time.ToString();
            saveData.mName = slotData.name;
            saveData.mFoodLists = new List<CacheSave.Data.LunchBox.Food>();
            foreach (LunchBoxSaveData.FoodDataRecord foodData in slotData.foodObject_list)
            {
                saveData.mFoodLists.Add(exchgFoodDataRecord2CacheSaveDataFood(foodData));
            }
            cacheSaveData.mDataLists.Add(saveData);
        }

        // シリアライズして前のデータとの整合性をとる
        string nowData = MiniJsonWrapper.ToJson(cacheSaveData);

        // Both strings come from the same serializer, so equal text means nothing changed after
        // rounding. For example, moving a food from x 10.001 to 10.003 still stores 10.0 and
        // requests no save.
        if (nowData != currentData)
        {
            globalObject.cacheSave.SetLunchBox(cacheSaveData);
            globalObject.cacheSave.ReqSaveLocal();
        }
    }

    /// <summary>
    /// The time strings written by Save with DateTime.ToString are read back here with
    /// DateTime.Parse.
    /// </summary>
    public static LunchBoxSaveData.Record Load()
    {
        // ロード
        LunchBoxSaveData.Record ret_record = new LunchBoxSaveData.Record();

        CacheSave.Data.LunchBox cacheSaveData = globalObject.cacheSave.GetLunchBox();
        if (cacheSaveData == null)
        {
            return ret_record;
        }
        ret_record.divination_id = cacheSaveData.mDivinationId;
        ret_record.divination_time = DateTime.Parse(cacheSaveData.mDivinationTime);
        ret_record.fortune_last_id = cacheSaveData.mFortuneLastId;
        ret_record.fortune_last_constans_id = cacheSaveData.mFortuneLastConstansId;
        ret_record.fortune_last_day = DateTime.Parse(cacheSaveData.mFortuneLastDay);
        ret_record.lunchbox_id = cacheSaveData.mBoxId;

        foreach (CacheSave.Data.LunchBox.Food food in cacheSaveData.mFoodLists)
        {
            ret_record.foodDataRecord.Add(exchgCacheSaveDataFood2FoodDataRecord(food));
        }

        ret_record.save_slot_open_level = cacheSaveData.mSaveSlotOpenLevel;
        // Every food and slot list is newly built, so the returned Record shares no list with the
        // cache.
        foreach (CacheSave.Data.LunchBox.Data serverData in cacheSaveData.mDataLists)
        {
            LunchBoxSaveData.SlotData savedata = new SlotData();
            savedata.slot_id = serverData.mSlotId;
            savedata.box_id = serverData.mBoxId;
            savedata.save_time = DateTime.Parse(serverData.mSaveTime);
            savedata.name = serverData.mName;
            savedata.foodObject_list = new List<FoodDataRecord>();
            foreach (CacheSave.Data.LunchBox.Food food in serverData.mFoodLists)
            {
                savedata.foodObject_list.Add(exchgCacheSaveDataFood2FoodDataRecord(food));
            }
            ret_record.slot_save_datas.Add(savedata);
        }

        return ret_record;
    }
}
