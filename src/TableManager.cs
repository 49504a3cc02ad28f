/*
 * Builds and serves the game's static data tables: resources, income generators, costumes and
 * their shop entries, tap skills, upgrade triggers, costume prices, shop items, achievements,
 * conversation lines, tutorial quests and daily events. One lazily created instance is reached
 * through Inst. Load must run on it before any getter, because every list and dictionary field is
 * null until then. Load fills each table from literals and from localized strings fetched through
 * GgUtil.GetSystemString. It then derives the passive generator list, the two id lookup
 * dictionaries and the highest tutorial quest id from the tables it just built. The getters only
 * read these fields: some hand out shallow copies and some hand out the stored lists themselves.
 */
using System.Collections.Generic;
using System.Numerics;
using System.Linq;
using Table;
using DefineStruct;
using UnityEngine;

/// <summary>
/// All tables live in instance fields of one shared object. Calling Load again assigns newly built
/// objects to every field. A list a caller already received, whether a copy or the stored list,
/// keeps pointing at the old data.
/// </summary>
public class TableManager {
    /// <summary>
    /// Backing field for Inst; stays null until Inst is first read.
    /// </summary>
    private static TableManager _inst;
    /// <summary>
    /// Creates the instance on first access and returns that same object afterwards. It never calls
    /// Load, so reading Inst and then a getter before any Load finds the tables null.
    /// </summary>
    public static TableManager Inst{
        get
        {
            // Only a read that finds the field null constructs an object; every later read goes
            // straight to the return.
            if (null == _inst)
            {
                // The implicit parameterless constructor runs only the field initializers, setting
                // firstConversation to an empty string and adSkillRechargeSeconds to 900. All
                // tables stay null until Load.
                _inst = new TableManager();
            }

            // Returns the cached object, so every caller shares the same tables.
            return _inst;
        }
    }

    /// <summary>
    /// Resource definitions keyed by ResourceId. Keys 1 and 2 are the same numbers that appear as
    /// ResourceId in the generators and as Key in the resource conditions and rewards below.
    /// </summary>
    private Dictionary<int, Table.Resource> resourceDic;
    /// <summary>
    /// Every generator, tap and passive alike, in declaration order. Both derived collections built
    /// right after it in Load come from this list.
    /// </summary>
    private List<Table.ResourceGenerator> resourceGeneratorList;
    /// <summary>
    /// Subset of resourceGeneratorList whose Type is PASSIVE, kept in the same order. With the
    /// current data that is ids 2 through 11.
    /// </summary>
    private List<Table.ResourceGenerator> passiveResourceGeneratorList;
    /// <summary>
    /// The same generator objects as resourceGeneratorList, keyed by ResourceGeneratorId.
    /// GetGenerator and GetResourceGeneratorName look ids up here.
    /// </summary>
    private Dictionary<int, Table.ResourceGenerator> resourceGeneratorDic;
    /// <summary>
    /// Every costume entry: fifty of them across ten collections. CostumeCollectionId repeats five
    /// times per collection, so it is not unique here; CostumeItemId is.
    /// </summary>
    private List<Table.CostumeItem> costumeItemList;
    /// <summary>
    /// One shop entry per costume collection, ten in all. Each carries the unlock requirements for
    /// its collection.
    /// </summary>
    private List<Table.CostumeItemShop> costumeItemShopList;
    /// <summary>
    /// Tap skills in declaration order; skillDic indexes the same objects by SkillId.
    /// </summary>
    private List<Table.TapSkill> skillList;
    /// <summary>
    /// Lookup behind GetTapSkill. It is built from skillList with ToDictionary, so SkillId values
    /// must be unique.
    /// </summary>
    private Dictionary<int, Table.TapSkill> skillDic;
    /// <summary>
    /// Rules that pair a generator level condition with a skill level reward.
    /// </summary>
    private List<Table.ResourceGeneratorUpgradeTrigger> resourceGeneratorUpgradeTriggerList;
    /// <summary>
    /// Price table indexed by a costume count. GetCostumeCost reads it by position and extends the
    /// prices past its last entry.
    /// </summary>
    private List<BigInteger> costumeCostList;
    /// <summary>
    /// Shop items. GetShopItemList returns this list as is.
    /// </summary>
    private List<Table.ShopItem> shopItemList;
    /// <summary>
    /// Achievements. Several entries share one AchievementId and are told apart by
    /// AchievementSequenceId, so the table is kept as a list and never keyed by id.
    /// </summary>
    private List<Table.Achievement> achievementList;
    /// <summary>
    /// Starts as an empty string rather than null, so GetFirstConversation returns a usable string
    /// even before Load.
    /// </summary>
    private string firstConversation = string.Empty;
    /// <summary>
    /// Localized conversation lines, filled by Load and returned as one list.
    /// </summary>
    private List<string> randomConversationList;
    /// <summary>
    /// Tutorial quests in ascending id order; maxTutorialQuestId caches the largest id among them.
    /// </summary>
    private List<Table.TutorialQuest> tutorialQuest;
    /// <summary>
    /// Daily events, returned only as a copy.
    /// </summary>
    private List<Table.DailyEvent> dailyEventList;
    /// <summary>
    /// Highest TutorialQuestId in tutorialQuest, set by Load; it stays 0 until Load runs.
    /// </summary>
    private int maxTutorialQuestId;
    /// <summary>
    /// Recharge time in seconds: 15 * 60 = 900. Because the initializer and Load assign the same
    /// value, it reads 900 whether or not Load has run.
    /// </summary>
    private int adSkillRechargeSeconds = 15 * 60;
    /// <summary>
    /// Rebuilds every table from scratch, in a fixed order that matters in three places. The
    /// passive list and the generator dictionary need resourceGeneratorList, skillDic needs
    /// skillList, and maxTutorialQuestId needs tutorialQuest. Localized text is fetched once here
    /// and stored, so names and descriptions reflect the string table as it was when Load ran. If a
    /// ToDictionary call meets a duplicate id, or Max meets an empty quest list, Load throws
    /// partway through. Tables assigned before that point stay replaced and the later ones keep
    /// their previous values.
    /// </summary>
    public void Load() {
        // Writes the same 900 seconds as the field initializer; no other code in this class
        // assigns the field.
        this.adSkillRechargeSeconds = 15 * 60;

        // Two resources: id 1 named "Heart" and id 2 named "Gem". Their names and descriptions are
        // literal strings, unlike the other tables, which fetch text through
        // GgUtil.GetSystemString. Each dictionary key is written separately from its ResourceId,
        // so the two must be kept equal by hand.
        this.resourceDic = new Dictionary<int, Table.Resource>(){
            { 
                1, 
                new Table.Resource()
                {
                    ResourceId = 1,
                    Name = "Heart",
                    Desc = "basic income asset",
                } 
            },{ 
                2, 
                new Table.Resource()
                {
                    ResourceId = 2,
                    Name = "Gem",
                    Desc = "superior asset",
                } 
            },
        };

        // Eleven generators with ids 1 to 11. Only id 1 has Type TAP; ids 2 to 11 are PASSIVE, and
        // all of them produce ResourceId 1. Income and Cost are BigInteger values. The smaller
        // ones are integer literals converted implicitly; the larger ones are built by calling the
        // extension methods A through J on a BigInteger.
        this.resourceGeneratorList = new List<Table.ResourceGenerator>(){
            new Table.ResourceGenerator()
            {
                // Generator 1 is the tap generator: delaySeconds is 0.1 here and 1 on every
                // passive one, and it has no Desc. Name keys run in step with the id,
                // Common_3000053 + (id - 1), so generator 2 uses Common_3000054. The costume
                // descriptions reuse these keys. All passive generators share one two-line Desc,
                // joining two localized strings with "\n". RequiredTapGeneratorLevel is set only
                // on ids 7 to 10 (500) and id 11 (1000); the rest keep the property's default.
                ResourceGeneratorId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000053),
                Type = GeneratorType.TAP,
                ResourceId = 1,
                Income = 10,
                Cost = 100,
                delaySeconds = 0.1,
                IconSpriteName = "yuna_icon",
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000054),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = 50,
                Cost = 1600,
                delaySeconds = 1f,
                IconSpriteName = "Item1",
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 3,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000055),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = 780,
                Cost = 86400,
                delaySeconds = 1f,
                IconSpriteName = "Item2",
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 4,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000056),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = 18200,
                Cost = new BigInteger(22118).A(),
                delaySeconds = 1f,
                IconSpriteName = "Item3",
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 5,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000057),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(688).A(),
                Cost = new BigInteger(16588).B(),
                delaySeconds = 1f,
                IconSpriteName = "Item4",
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 6,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000058),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(45).B(),
                Cost = new BigInteger(28665).C(),
                delaySeconds = 1f,
                IconSpriteName = "Item5",
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 7,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000059),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(1400).B(),
                Cost = new BigInteger(98332).D(),
                delaySeconds = 1f,
                IconSpriteName = "Item6",
                RequiredTapGeneratorLevel = 500,
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 8,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000060),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(142).C(),
                Cost = new BigInteger(604093).E(),
                delaySeconds = 1f,
                IconSpriteName = "Item7",
                RequiredTapGeneratorLevel = 500,
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 9,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000061),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(6900).C(),
                Cost = new BigInteger(6165).G(),
                delaySeconds = 1f,
                IconSpriteName = "Item8",
                RequiredTapGeneratorLevel = 500,
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 10,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000062),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(630).D(),
                Cost = new BigInteger(98646).H(),
                delaySeconds = 1f,
                IconSpriteName = "Item9",
                RequiredTapGeneratorLevel = 500,
            },new Table.ResourceGenerator()
            {
                ResourceGeneratorId = 11,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000063),
                Desc = string.Format("{0}\n{1}",GgUtil.GetSystemString(eSystemStringType.Common_3000064),GgUtil.GetSystemString(eSystemStringType.Common_3000065)),
                Type = GeneratorType.PASSIVE,
                ResourceId = 1,
                Income = new BigInteger(57).E(),
                Cost = new BigInteger(2363).J(),
                delaySeconds = 1f,
                IconSpriteName = "Item10",
                RequiredTapGeneratorLevel = 1000,
            },
        };
        // Where plus ToList keeps declaration order and yields a new list holding the same
        // generator objects. A change made to a generator object therefore shows through both
        // lists. This line must follow the assignment of resourceGeneratorList.
        this.passiveResourceGeneratorList = resourceGeneratorList.Where(w => w.Type == GeneratorType.PASSIVE).ToList();
        // ToDictionary throws ArgumentException if two generators share a ResourceGeneratorId.
        // That aborts Load before any later table is rebuilt.
        this.resourceGeneratorDic = resourceGeneratorList.ToDictionary(g => g.ResourceGeneratorId);
        
        // HtoC turns a 0xRRGGBB integer into a Unity Color. Each channel is brought to 0..255 and
        // divided by 255f. Example: 0xE54857 gives r = 0xE5 = 229 → 229/255 ≈ 0.898, g = 0x48 = 72
        // → ≈ 0.282 and b = 0x57 = 87 → ≈ 0.341. Bits above the low 24 are masked away, so
        // anything in the top byte of the input has no effect.
        System.Func<int, Color> HtoC = (int hex) =>{
            // Each mask keeps one byte. The shifts by 16 and 8 move red and green down to the low
            // byte, so all three values land in 0..255.
            int r = (hex & 0xFF0000) >> 16;
            int g = (hex & 0x00FF00) >> 8;
            int b = (hex & 0x0000FF);
            // Dividing by 255f rather than 255 forces float division. Integer division would give
            // 0 for every channel below 255 and 1 only at 255.
            float rc = r / 255f;
            float gc = g / 255f;
            float bc = b / 255f;
            
            // The three-argument Color constructor sets alpha to 1, so every color built here is
            // fully opaque; 0xFFFFFF becomes (1, 1, 1, 1).
            return new Color(rc, gc, bc);
        };
        // SC packs six hex colors into a new CostumeColorSet. The arguments are positional, in the
        // order RColor, RBlack, GColor, GBlack, BColor, BBlack, so each table row reads as three
        // pairs. All six parameters are int, so swapping two moves a color into a different field
        // with no compile error. Each call creates a fresh set, so no two costume entries share
        // one object.
        System.Func<int, int, int, int, int, int, CostumeColorSet> SC = (int rc, int rb, int gc, int gb, int bc, int bb)=>{
            // Each field gets its own HtoC result. Neither delegate is stored in a field, so both
            // are used only while Load runs.
            return new CostumeColorSet(){
                RColor = HtoC(rc),
                RBlack = HtoC(rb),
                GColor = HtoC(gc),
                GBlack = HtoC(gb),
                BColor = HtoC(bc),
                BBlack = HtoC(bb),
            };
        };
        // Fifty costume entries, five for each CostumeCollectionId from 1 to 10. The first ten are
        // base entries whose CostumeItemId equals their collection id. The other forty are
        // variants with CostumeItemId = collection id + 10 × k for k from 1 to 4; collection 3,
        // for example, has 3, 13, 23, 33 and 43. All five entries of a collection repeat the same
        // Name, Desc and PrefabPath and differ in IconSpriteName and in the SC arguments. Order is
        // declaration order, not id order: collection 10's variants come as 30, 40, 20, 50.
        this.costumeItemList = new List<Table.CostumeItem>(){
            new Table.CostumeItem()
            {
                // Desc fills the format string Common_3000076 with the name key of generator
                // (collection id + 1); collection 1 uses Common_3000054, generator 2's name. That
                // matches RequireResourceGeneratorId in the same collection's shop entry.
                // Collections 3 to 10 add a second line, Common_3000077 filled with the collection
                // id, which matches RequireCostumeInventoryCount. Among base entries only
                // collections 2 and 9 set C1, and only 9 sets C2; every variant sets both. Icon
                // suffixes _A to _D do not follow id order (Look_01_C is id 11), so a sprite name
                // cannot be derived from an id.
                IconSpriteName = "Look_01",
                CostumeCollectionId = 1,
                CostumeItemId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000066),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000054)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_free_T"
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_02",
                CostumeCollectionId = 2,
                CostumeItemId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000067),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000055)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeA",
                C1 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xE54857, 0x8F009A),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_03",
                CostumeCollectionId = 3,
                CostumeItemId = 3,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000068),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000056)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 3)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_hood",
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_04",
                CostumeCollectionId = 4,
                CostumeItemId = 4,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000069),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000057)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 4)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_work_T"
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_05",
                CostumeCollectionId = 5,
                CostumeItemId = 5,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000070),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000058)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 5)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeB"
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_06",
                CostumeCollectionId = 6,
                CostumeItemId = 6,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000071),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000059)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 6)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P",
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_07",
                CostumeCollectionId = 7,
                CostumeItemId = 7,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000072),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000060)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 7)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_travel_T",
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_08",
                CostumeCollectionId = 8,
                CostumeItemId = 8,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000073),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000061)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 8)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_Blackhood",
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_09",
                CostumeCollectionId = 9,
                CostumeItemId = 9,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000074),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000062)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 9)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeC",
                C1 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xE54857, 0x8F009A, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_10",
                CostumeCollectionId = 10,
                CostumeItemId = 10,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000075),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000063)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 10)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P2",
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_01_C",
                CostumeCollectionId = 1,
                CostumeItemId = 11,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000066),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000054)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_free_T",
                C1 = SC(0xCD8FD1, 0x9A00CC, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFCF4FF, 0xFFFFFF, 0xFFAEDC, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_01_A",
                CostumeCollectionId = 1,
                CostumeItemId = 21,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000066),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000054)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_free_T",
                C1 = SC(0x4D404D, 0x161B41, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFCF4FF, 0xFFFFFF, 0xCAC3DB, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_01_D",
                CostumeCollectionId = 1,
                CostumeItemId = 31,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000066),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000054)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_free_T",
                C1 = SC(0x7AE1FA, 0x0069FF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFCF4FF, 0xBACEFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_01_B",
                CostumeCollectionId = 1,
                CostumeItemId = 41,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000066),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000054)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_free_T",
                C1 = SC(0x7AFABF, 0x00FFC7, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFCF4FF, 0xFFFFFF, 0xFFFFFF, 0xA9FAE1),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_02_A",
                CostumeCollectionId = 2,
                CostumeItemId = 12,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000067),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000055)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeA",
                C1 = SC(0x3A414B, 0x0700FF, 0xC9DDFF, 0x5C6AE0, 0xC04B57, 0x290084),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_02_C",
                CostumeCollectionId = 2,
                CostumeItemId = 22,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000067),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000055)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeA",
                C1 = SC(0xFF8391, 0x6600FF, 0xFFFFFF, 0x2A40FD, 0xFFE5A7, 0xFF4500),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_02_D",
                CostumeCollectionId = 2,
                CostumeItemId = 32,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000067),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000055)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeA",
                C1 = SC(0xC482F1, 0x2A40FD, 0xFFFFFF, 0x2A40FD, 0xF9E8FF, 0x3C1298),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_02_B",
                CostumeCollectionId = 2,
                CostumeItemId = 42,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000067),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000055)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeA",
                C1 = SC(0x6071E9, 0x007EFF, 0xD7DFFF, 0x2A40FD, 0xF9E8FF, 0x3C1298),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_03_C",
                CostumeCollectionId = 3,
                CostumeItemId = 13,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000068),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000056)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 3)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_hood",
                C1 = SC(0xDFACFF, 0x0018FF, 0xFFF0BA, 0xA32DFF, 0xFFFDDC, 0xB91FAB),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xDFACFF, 0x0018FF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_03_A",
                CostumeCollectionId = 3,
                CostumeItemId = 23,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000068),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000056)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 3)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_hood",
                C1 = SC(0x898989, 0x080067, 0xC5B7B8, 0x3C3729, 0xC5B7B8, 0x3C3729),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0x898989, 0x080067, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_03_D",
                CostumeCollectionId = 3,
                CostumeItemId = 33,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000068),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000056)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 3)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_hood",
                C1 = SC(0xF8F892, 0xFF9F66, 0xFFE5A7, 0xDDC42D, 0xFFE5A7, 0xDDC42D),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xF8F892, 0xFF9F66, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_03_B",
                CostumeCollectionId = 3,
                CostumeItemId = 43,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000068),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000056)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 3)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_hood",
                C1 = SC(0x457BA8, 0x003ED9, 0xADBBBE, 0x00C4FF, 0xADBBBE, 0x00829F),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0x457BA8, 0x003ED9, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_04_D",
                CostumeCollectionId = 4,
                CostumeItemId = 14,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000069),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000057)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 4)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_work_T",
                C1 = SC(0xCA3A49, 0x2C00FF, 0x840C66, 0xB4A986, 0xFFC9D3, 0xDB0000),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFC9D3, 0xDB0000),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_04_B",
                CostumeCollectionId = 4,
                CostumeItemId = 24,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000069),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000057)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 4)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_work_T",
                C1 = SC(0x52D6CB, 0x0061FF, 0x5465E2, 0x45A3FF, 0xE6F3FF, 0x001FFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xE6F3FF, 0x001FFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_04_C",
                CostumeCollectionId = 4,
                CostumeItemId = 34,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000069),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000057)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 4)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_work_T",
                C1 = SC(0xA56AB9, 0x0014D4, 0x9200FF, 0xB4A5FF, 0xFFE6EE, 0xAB00FF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFE6EE, 0xAB00FF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_04_A",
                CostumeCollectionId = 4,
                CostumeItemId = 44,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000069),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000057)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 4)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_work_T",
                C1 = SC(0x99DB6C, 0x0061FF, 0x34FF00, 0xFFF970, 0xE6F3FF, 0x001FFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xE6F3FF, 0x001FFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_05_D",
                CostumeCollectionId = 5,
                CostumeItemId = 15,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000070),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000058)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 5)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeB",
                C1 = SC(0xBDC9FF, 0x1E00FF, 0xD296FF, 0xDEAAFF, 0xDB8324, 0xD5D5FF),
                C2 = SC(0xBDC9FF, 0x1E00FF, 0xFFFFFF, 0xFFFFFF, 0xDB8324, 0xD5D5FF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_05_B",
                CostumeCollectionId = 5,
                CostumeItemId = 25,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000070),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000058)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 5)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeB",
                C1 = SC(0xFFFFFF, 0xFA4A00, 0xFFE100, 0xFF9F00, 0xDB8324, 0xD5D5FF),
                C2 = SC(0xFFFFFF, 0xEC5D00, 0xFFFFFF, 0xFFFFFF, 0xDB8324, 0xD5D5FF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_05_C",
                CostumeCollectionId = 5,
                CostumeItemId = 35,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000070),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000058)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 5)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeB",
                C1 = SC(0xFFFFFF, 0x13C342, 0xADFA8A, 0xC8F8D3, 0x76DB24, 0x79C1FF),
                C2 = SC(0xFFFFFF, 0x49C313, 0xFFFFFF, 0xFFFFFF, 0x76DB24, 0x79C1FF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_05_A",
                CostumeCollectionId = 5,
                CostumeItemId = 45,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000070),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000058)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 5)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeB",
                C1 = SC(0xFFFFFF, 0xBDF9FF, 0x00C0FF, 0x00C7FF, 0xFFFFFF, 0x6EA9DB),
                C2 = SC(0xFFFFFF, 0x0080FF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0x6EA9DB),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_06_C",
                CostumeCollectionId = 6,
                CostumeItemId = 16,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000071),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000059)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 6)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P",
                C1 = SC(0x7BC0BA, 0x759376, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0x6B71E9),
                C2 = SC(0x7BC0BA, 0x759376, 0xFFFFFF, 0xFFFFFF, 0x7ACFBD, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_06_B",
                CostumeCollectionId = 6,
                CostumeItemId = 26,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000071),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000059)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 6)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P",
                C1 = SC(0x51FFF0, 0x78A6F8, 0x5E5454, 0x4A6ED6, 0x5B5E6C, 0x0C13A4),
                C2 = SC(0x51FFF0, 0x78A6F8, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_06_D",
                CostumeCollectionId = 6,
                CostumeItemId = 36,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000071),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000059)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 6)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P",
                C1 = SC(0x32D134, 0x6BDAEE, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0x32D134, 0x6BDAEE, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_06_A",
                CostumeCollectionId = 6,
                CostumeItemId = 46,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000071),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000059)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 6)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P",
                C1 = SC(0xE72626, 0xD66BEE, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xE72626, 0xD66BEE, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_07_A",
                CostumeCollectionId = 7,
                CostumeItemId = 17,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000072),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000060)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 7)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_travel_T",
                C1 = SC(0xB9B9B9, 0xFF8455, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xB9B9B9, 0xFF8455, 0xBAB3D1, 0xCEDEFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_07_D",
                CostumeCollectionId = 7,
                CostumeItemId = 27,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000072),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000060)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 7)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_travel_T",
                C1 = SC(0xFF5892, 0xFF8697, 0xFFFFFF, 0xFFFFFF, 0xFFCBCF, 0xA63E3E),
                C2 = SC(0xFF5892, 0xFF8697, 0xD179FF, 0xFFCEEB, 0xFFCBCF, 0xA63E3E),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_07_B",
                CostumeCollectionId = 7,
                CostumeItemId = 37,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000072),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000060)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 7)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_travel_T",
                C1 = SC(0x63FF34, 0xF9BAFF, 0xFFFFFF, 0xFFFFFF, 0xD7FFFA, 0x3E4EA6),
                C2 = SC(0x63FF34, 0xF9BAFF, 0x8DFF79, 0xCEDEFF, 0xD7FFFA, 0x3E4EA6),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_07_C",
                CostumeCollectionId = 7,
                CostumeItemId = 47,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000072),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000060)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 7)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_travel_T",
                C1 = SC(0xDCFF31, 0xFFA900, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xDCFF31, 0xFFA900, 0xBAB3D1, 0xCEDEFF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_08_C",
                CostumeCollectionId = 8,
                CostumeItemId = 18,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000073),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000061)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 8)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_Blackhood",
                C1 = SC(0xFFDE42, 0xFF7E7E, 0xFF4C00, 0xD4A7A7, 0xAD9EFF, 0xE0C3C1),
                C2 = SC(0xFFDE42, 0xFF7E7E, 0xFFFFFF, 0xFFFFFF, 0xAD9EFF, 0xE0C3C1),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_08_D",
                CostumeCollectionId = 8,
                CostumeItemId = 28,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000073),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000061)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 8)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_Blackhood",
                C1 = SC(0xFFF4CB, 0xEC3071, 0x46758C, 0x596C51, 0xFD95A0, 0xCFCCE2),
                C2 = SC(0xFFF4CB, 0xEC3071, 0xFFFFFF, 0xFFFFFF, 0xFD95A0, 0xCFCCE2),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_08_B",
                CostumeCollectionId = 8,
                CostumeItemId = 38,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000073),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000061)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 8)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_Blackhood",
                C1 = SC(0xACFFE7, 0x27A7DD, 0x46758C, 0x596C51, 0xE3E8FF, 0x7587C0),
                C2 = SC(0xACFFE7, 0x27A7DD, 0xFFFFFF, 0xFFFFFF, 0xE3E8FF, 0x7587C0),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_08_A",
                CostumeCollectionId = 8,
                CostumeItemId = 48,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000073),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000061)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 8)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_Blackhood",
                C1 = SC(0xE6FF8F, 0x2DC352, 0x4F4545, 0x596C51, 0xE6FFE3, 0x75D4AE),
                C2 = SC(0xE6FF8F, 0x2DC352, 0xFFFFFF, 0xFFFFFF, 0xE6FFE3, 0x75D4AE),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_09_B",
                CostumeCollectionId = 9,
                CostumeItemId = 19,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000074),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000062)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 9)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeC",
                C1 = SC(0xAEFFFA, 0x39BFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xEEEDFF, 0x00139A, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_09_A",
                CostumeCollectionId = 9,
                CostumeItemId = 29,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000074),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000062)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 9)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeC",
                C1 = SC(0x92A7BE, 0x496DFF, 0xFFFFFF, 0x0500FF, 0xFFFFFF, 0x839CFF),
                C2 = SC(0xFFFFFF, 0xB349FF, 0xF57C96, 0xD40039, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_09_C",
                CostumeCollectionId = 9,
                CostumeItemId = 39,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000074),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000062)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 9)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeC",
                C1 = SC(0xFF9292, 0xFF0092, 0xFFFFFF, 0xFF004A, 0xFFFFFF, 0xB349FF),
                C2 = SC(0xFFFFFF, 0xB349FF, 0xFFC586, 0xFF0000, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_09_D",
                CostumeCollectionId = 9,
                CostumeItemId = 49,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000074),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000062)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 9)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_school_typeC",
                C1 = SC(0xF6E1C2, 0xFF0000, 0xF4F7FF, 0x0500FF, 0xFFFFFF, 0xC8C29B),
                C2 = SC(0xFFFFFF, 0xB349FF, 0xFF6977, 0x87003A, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_10_B",
                CostumeCollectionId = 10,
                CostumeItemId = 30,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000075),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000063)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 10)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P2",
                C1 = SC(0xFFFFFF, 0xFF40D9, 0xDB9B58, 0x7D4547, 0xFFFFFF, 0xFFFFFF),
                C2 = SC(0xFFFFFF, 0xFF40D9, 0xFFFFFF, 0xC80000, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_10_C",
                CostumeCollectionId = 10,
                CostumeItemId = 40,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000075),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000063)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 10)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P2",
                C1 = SC(0xF5F37C, 0x66FF79, 0xA4A4A4, 0x39A64C, 0xFFFFFF, 0x00B05A),
                C2 = SC(0xFFFFFF, 0x00609F, 0xFFFFFF, 0x018745, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_10_A",
                CostumeCollectionId = 10,
                CostumeItemId = 20,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000075),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000063)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 10)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P2",
                C1 = SC(0xFFFFFF, 0x009AFF, 0xFFFFFF, 0x0011FF, 0x87AEDB, 0xA9F1E8),
                C2 = SC(0xFFFFFF, 0x00609F, 0xAEF7FF, 0x1900FF, 0xFFFFFF, 0xFFFFFF),
            },
            new Table.CostumeItem()
            {
                IconSpriteName = "Look_10_D",
                CostumeCollectionId = 10,
                CostumeItemId = 50,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000075),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000063)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 10)),
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_V_Jacket_P2",
                C1 = SC(0xFFFFFF, 0xFF8E00, 0xFFECB6, 0xFF4F00, 0xFFFFFF, 0x7ABFD6),
                C2 = SC(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xB1A5E2, 0xFFFFFF, 0xFFFFFF),
            },
        };
        // Ten shop entries, one per collection, with CostumeItemShopId equal to
        // CostumeCollectionId. Entry n requires generator n + 1, the generator whose name fills
        // that collection's Desc. From entry 3 onward, RequireCostumeInventoryCount equals n;
        // entries 1 and 2 leave it at its default. Name and Desc repeat the base costume's text as
        // a separate copy, so editing one side without the other lets the shop and the costume
        // disagree.
        this.costumeItemShopList = new List<Table.CostumeItemShop>()
        {
            new Table.CostumeItemShop()
            {
                // Icon, name and description match costume item 1, the base entry of collection 1.
                // Shop entries store no PrefabPath and no color sets.
                CostumeItemShopId = 1,
                IconSpriteName = "Look_01",
                CostumeCollectionId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000066),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000054)),
                RequireResourceGeneratorId = 2,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 2,
                IconSpriteName = "Look_02",
                CostumeCollectionId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000067),
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000055)),
                RequireResourceGeneratorId = 3,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 3,
                IconSpriteName = "Look_03",
                CostumeCollectionId = 3,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000068),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000056)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 3)),
                RequireResourceGeneratorId = 4,
                RequireCostumeInventoryCount = 3,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 4,
                IconSpriteName = "Look_04",
                CostumeCollectionId = 4,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000069),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000057)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 4)),
                RequireResourceGeneratorId = 5,
                RequireCostumeInventoryCount = 4,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 5,
                IconSpriteName = "Look_05",
                CostumeCollectionId = 5,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000070),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000058)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 5)),
                RequireResourceGeneratorId = 6,
                RequireCostumeInventoryCount = 5,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 6,
                IconSpriteName = "Look_06",
                CostumeCollectionId = 6,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000071),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000059)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 6)),
                RequireResourceGeneratorId = 7,
                RequireCostumeInventoryCount = 6,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 7,
                IconSpriteName = "Look_07",
                CostumeCollectionId = 7,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000072),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000060)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 7)),
                RequireResourceGeneratorId = 8,
                RequireCostumeInventoryCount = 7,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 8,
                IconSpriteName = "Look_08",
                CostumeCollectionId = 8,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000073),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000061)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 8)),
                RequireResourceGeneratorId = 9,
                RequireCostumeInventoryCount = 8,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 9,
                IconSpriteName = "Look_09",
                CostumeCollectionId = 9,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000074),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000062)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 9)),
                RequireResourceGeneratorId = 10,
                RequireCostumeInventoryCount = 9,
            },
            new Table.CostumeItemShop()
            {
                CostumeItemShopId = 10,
                IconSpriteName = "Look_10",
                CostumeCollectionId = 10,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000075),
                Desc = string.Format("{0}\n{1}", string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), GgUtil.GetSystemString(eSystemStringType.Common_3000063)), string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), 10)),
                RequireResourceGeneratorId = 11,
                RequireCostumeInventoryCount = 10,
            },
        };
        // Six skills with ids 1 to 6, all with MaxLevel 10. Time fields are seconds written as
        // minutes × 60. Skill 1 has DelaySeconds 30 × 60 = 1800 and ActiveSeconds 5 × 60 = 300.
        // Skill 2 has DelaySeconds 3600, and skill 3 has 7200 with ActiveSeconds 300. Skills 4 to
        // 6 set no DelaySeconds, and only skills 1 and 3 set ActiveSeconds,
        // AddActiveSecondsPerLevel and NotiDesc. IntervalMesureTime is set only on skills 1 (1
        // second) and 4 (60 seconds).
        this.skillList = new List<Table.TapSkill>(){
            new Table.TapSkill(){
                // Skills 1, 2 and 3 require tap generator levels 100, 300 and 500, the same levels
                // at which the upgrade triggers below reward these three skills. Skills 4 to 6
                // share the icon "icon_option" and require levels 1, 500 and 500. Value and
                // AddValuePerLevel are stored as plain literals; no per-level arithmetic happens
                // in this class.
                IconSpriteName = "icon_skill_1",
                SkillId = 1,
                Cost = 100,
                UpgradeCost = 200,
                MaxLevel = 10,
                RequiredTapGeneratorLevel = 100,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000078),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000081),
                NotiDesc = GgUtil.GetSystemString(eSystemStringType.Common_3000099),
                Value = 10,
                AddValuePerLevel = 0,
                IntervalMesureTime = 1f,
                DelaySeconds = 30 * 60f,
                ActiveSeconds = 5 * 60f,
                AddActiveSecondsPerLevel = 60f,
            },new Table.TapSkill(){
                IconSpriteName = "icon_skill_2",
                SkillId = 2,
                Cost = 300,
                UpgradeCost = 300,
                MaxLevel = 10,
                RequiredTapGeneratorLevel = 300,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000079),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000082),
                Value = 5000,
                AddValuePerLevel = 1000,
                DelaySeconds = 60 * 60f,
            },new Table.TapSkill(){
                IconSpriteName = "icon_skill_3",
                SkillId = 3,
                Cost = 500,
                UpgradeCost = 500,
                MaxLevel = 10,
                RequiredTapGeneratorLevel = 500,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000080),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000083),
                NotiDesc = GgUtil.GetSystemString(eSystemStringType.Common_3000100),
                Value = 500,
                AddValuePerLevel = 100,
                DelaySeconds = 120 * 60f,
                ActiveSeconds = 5 * 60f,
                AddActiveSecondsPerLevel = 60f,
            },new Table.TapSkill(){
                IconSpriteName = "icon_option",
                SkillId = 4,
                Cost = 500,
                UpgradeCost = 500,
                MaxLevel = 10,
                RequiredTapGeneratorLevel = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000107),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000110),
                Value = 30,
                AddValuePerLevel = 10,
                IntervalMesureTime = 60f,
            },new Table.TapSkill(){
                IconSpriteName = "icon_option",
                SkillId = 5,
                Cost = 500,
                UpgradeCost = 300,
                MaxLevel = 10,
                RequiredTapGeneratorLevel = 500,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000108),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000111),
                Value = 10,
                AddValuePerLevel = 10,
            },new Table.TapSkill(){
                IconSpriteName = "icon_option",
                SkillId = 6,
                Cost = 500,
                UpgradeCost = 300,
                MaxLevel = 10,
                RequiredTapGeneratorLevel = 500,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000109),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000112),
                Value = 5,
                AddValuePerLevel = 5,
            },
        };
        // Keys the same TapSkill objects by SkillId. A duplicate SkillId makes ToDictionary throw
        // ArgumentException and stops Load here.
        this.skillDic = skillList.ToDictionary(s => s.SkillId);
        // Three triggers. Each pairs a GENERATOR_LEVEL condition on key 1 with a TAPSKILL_LEVEL
        // reward of value 1 for key 1, 2 or 3. The thresholds 100, 300 and 500 equal
        // RequiredTapGeneratorLevel of skills 1 to 3, and the two are separate literals, so
        // changing one without the other makes a trigger and its skill requirement disagree.
        this.resourceGeneratorUpgradeTriggerList = new List<Table.ResourceGeneratorUpgradeTrigger>(){
            new Table.ResourceGeneratorUpgradeTrigger(){
                // The condition's Key 1 uses the same number as tap generator 1, and the reward
                // keys 1 to 3 use the same numbers as SkillId 1 to 3.
                ResourceGeneratorUpgradeTriggerId = 1,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 100,
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAPSKILL_LEVEL,
                    Key = 1,
                    Value = 1,
                },
            },
            new Table.ResourceGeneratorUpgradeTrigger(){
                ResourceGeneratorUpgradeTriggerId = 2,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 300,
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAPSKILL_LEVEL,
                    Key = 2,
                    Value = 1,
                },
            },
            new Table.ResourceGeneratorUpgradeTrigger(){
                ResourceGeneratorUpgradeTriggerId = 3,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 500,
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAPSKILL_LEVEL,
                    Key = 3,
                    Value = 1,
                },
            },
        };
        // Eleven prices at indices 0 to 10, read by position in GetCostumeCost, so the order of
        // the Add calls is the price order. Each value is a BigInteger passed through the
        // extension method A, B or C. GetCostumeCost reads index 0 and Last(), so the list must
        // never be empty.
        this.costumeCostList = new List<BigInteger>();
        // Index 0: the price returned for a count of 0 and for any negative count.
        costumeCostList.Add(new BigInteger(50).A());
        costumeCostList.Add(new BigInteger(125).A());
        costumeCostList.Add(new BigInteger(450).A());
        costumeCostList.Add(new BigInteger(6655).A());
        costumeCostList.Add(new BigInteger(73205).A());
        costumeCostList.Add(new BigInteger(805255).A());
        costumeCostList.Add(new BigInteger(8857).B());
        costumeCostList.Add(new BigInteger(97435).B());
        costumeCostList.Add(new BigInteger(1071).C());
        costumeCostList.Add(new BigInteger(11789).C());
        // Index 10, the last entry: the price for a count of 10, and the base that GetCostumeCost
        // multiplies by powers of 7 for counts of 11 and more.
        costumeCostList.Add(new BigInteger(82528).C());

        // Two shop items, ids 1 and 2, each with CostGem 0 and DelaySeconds 15 × 60 = 900. That
        // 900 equals adSkillRechargeSeconds, but the two are separate literals, so changing one
        // leaves the other as it was.
        this.shopItemList = new List<Table.ShopItem>(){
            new Table.ShopItem()
            {
                // Item 1 has Value 35 and item 2 Value 10. Their Name and Desc come from
                // consecutive string keys: 3000084/3000085 for item 1 and 3000086/3000087 for item
                // 2.
                IconSpriteName = "Free_Heart_icon",
                ShopItemId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000084),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000085),
                Value = 35,
                DelaySeconds = 15 * 60,
                CostGem = 0,
            },
            new Table.ShopItem()
            {
                IconSpriteName = "Free_Gem_icon",
                ShopItemId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000086),
                Desc = GgUtil.GetSystemString(eSystemStringType.Common_3000087),
                Value = 10,
                DelaySeconds = 15 * 60,
                CostGem = 0,
            },
        };
        // Fifteen achievements in three groups of five. AchievementId names the group (1, 2 or 3)
        // and AchievementSequenceId the step within it (1 to 5), so only the pair identifies an
        // entry. Each name appends (I) to (V) to the group's shared localized title. In every
        // group the reward Value is 3 for steps 1 and 2 and 5 for steps 3 to 5.
        this.achievementList = new List<Table.Achievement>() {
            new Table.Achievement(){
                // Group 1 uses GENERATOR_LEVEL on key 1 at 250, 500, 1000, 1500 and 2000,
                // rewarding TAP_INCOME_MULTIPLIER. Group 2 uses RESOURCE_AMOUNT on key 1 at 10^21,
                // 10^36, 10^48, 10^57 and 10^69; BigInteger.Pow builds these because they exceed
                // long. Group 3 uses PASSIVE_GENERATOR_LEVEL_SUM with no Key at 3000, 7000, 10000,
                // 15000 and 18000. Groups 2 and 3 reward TOTAL_INCOME_MULTIPLIER. In groups 1 and
                // 3 the condition number is written twice, once in Desc; group 2's Desc takes a
                // literal text argument, edited separately from the exponent.
                AchievementId = 1,
                AchievementSequenceId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000088) + "(I)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000089), 250),
                IconSpriteName = "Icon_GirlLevel",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 250
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAP_INCOME_MULTIPLIER,
                    Value = 3
                }
            },new Table.Achievement(){
                AchievementId = 1,
                AchievementSequenceId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000088) + "(II)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000089), 500),
                IconSpriteName = "Icon_GirlLevel",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 500
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAP_INCOME_MULTIPLIER,
                    Value = 3
                }
            },new Table.Achievement(){
                AchievementId = 1,
                AchievementSequenceId = 3,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000088) + "(III)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000089), 1000),
                IconSpriteName = "Icon_GirlLevel",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 1000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAP_INCOME_MULTIPLIER,
                    Value = 5
                }
            },new Table.Achievement(){
                AchievementId = 1,
                AchievementSequenceId = 4,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000088) + "(IV)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000089), 1500),
                IconSpriteName = "Icon_GirlLevel",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 1500
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAP_INCOME_MULTIPLIER,
                    Value = 5
                }
            },new Table.Achievement(){
                AchievementId = 1,
                AchievementSequenceId = 5,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000088) + "(V)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000089), 2000),
                IconSpriteName = "Icon_GirlLevel",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 2000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TAP_INCOME_MULTIPLIER,
                    Value = 5
                }
            },
            new Table.Achievement(){
                AchievementId = 2,
                AchievementSequenceId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000090) + "(I)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000091), " 1.000G"),
                IconSpriteName = "Icon_TotalHeart",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = BigInteger.Pow(10, 21)
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 3
                }
            },new Table.Achievement(){
                AchievementId = 2,
                AchievementSequenceId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000090) + "(II)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000091), " 1.000L"),
                IconSpriteName = "Icon_TotalHeart",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = BigInteger.Pow(10, 36)
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 3
                }
            },new Table.Achievement(){
                AchievementId = 2,
                AchievementSequenceId = 3,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000090) + "(III)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000091), " 1.000P"),
                IconSpriteName = "Icon_TotalHeart",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = BigInteger.Pow(10, 48)
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 5
                }
            },new Table.Achievement(){
                AchievementId = 2,
                AchievementSequenceId = 4,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000090) + "(IV)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000091), " 1.000S"),
                IconSpriteName = "Icon_TotalHeart",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = BigInteger.Pow(10, 57)
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 5
                }
            },new Table.Achievement(){
                AchievementId = 2,
                AchievementSequenceId = 5,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000090) + "(V)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000091), " 1.000W"),
                IconSpriteName = "Icon_TotalHeart",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = BigInteger.Pow(10, 69)
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 5
                }
            },
            new Table.Achievement(){
                AchievementId = 3,
                AchievementSequenceId = 1,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000092) + "(I)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000093), 3000),
                IconSpriteName = "Icon_ScreenTouch",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.PASSIVE_GENERATOR_LEVEL_SUM,
                    Value = 3000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 3
                }
            },new Table.Achievement(){
                AchievementId = 3,
                AchievementSequenceId = 2,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000092) + "(II)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000093), 7000),
                IconSpriteName = "Icon_ScreenTouch",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.PASSIVE_GENERATOR_LEVEL_SUM,
                    Value = 7000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 3
                }
            },new Table.Achievement(){
                AchievementId = 3,
                AchievementSequenceId = 3,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000092) + "(III)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000093), 10000),
                IconSpriteName = "Icon_ScreenTouch",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.PASSIVE_GENERATOR_LEVEL_SUM,
                    Value = 10000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 5
                }
            },new Table.Achievement(){
                AchievementId = 3,
                AchievementSequenceId = 4,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000092) + "(IV)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000093), 15000),
                IconSpriteName = "Icon_ScreenTouch",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.PASSIVE_GENERATOR_LEVEL_SUM,
                    Value = 15000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 5
                }
            },new Table.Achievement(){
                AchievementId = 3,
                AchievementSequenceId = 5,
                Name = GgUtil.GetSystemString(eSystemStringType.Common_3000092) + "(V)",
                Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000093), 18000),
                IconSpriteName = "Icon_ScreenTouch",
                Condition = new GameCondition(){
                    ConditionType = ConditionType.PASSIVE_GENERATOR_LEVEL_SUM,
                    Value = 18000
                },
                Reward = new GameAsset(){
                    AssetType = AssetType.TOTAL_INCOME_MULTIPLIER,
                    Value = 5
                }
            },
        };
        // Replaces the empty initial value with one localized line.
        this.firstConversation = GgUtil.GetSystemString(eSystemStringType.Common_3000094);
        // Four localized lines, returned together as one list; this class does not choose among
        // them.
        this.randomConversationList = new List<string>(){
            GgUtil.GetSystemString(eSystemStringType.Common_3000095),
            GgUtil.GetSystemString(eSystemStringType.Common_3000096),
            GgUtil.GetSystemString(eSystemStringType.Common_3000097),
            GgUtil.GetSystemString(eSystemStringType.Common_3000098),
        };
        // Nine tutorial quests, ids 1 to 9 in ascending order. CompleteDesc is empty except for
        // quests 5, 8 and 9. Conditions: RESOURCE_AMOUNT on key 1 at 100 and 5000 (quests 1 and
        // 5); GENERATOR_LEVEL on key 1 at 5 and 25 (quests 2 and 3) and on key 2 at 1 and 25
        // (quests 6 and 7); GENERATOR_DOUBLE_INCOME_LEVEL 1 on keys 1 and 2 (quests 4 and 8);
        // ACCUMULATED_COSTUME_COUNT 1 with no Key (quest 9).
        this.tutorialQuest = new List<Table.TutorialQuest>()
        {
            new Table.TutorialQuest()
            {
                // In PopupInfo, only quests 4 and 8 set Message2 and
                // DoubleBonusGuidIconSpriteName, and only quests 6 and 9 set OpenDelay, to 0.5
                // seconds. All other quests keep the defaults for those properties.
                TutorialQuestId = 1,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000001),
                CompleteDesc = string.Empty,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = 100
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000002),
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 2,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000003),
                CompleteDesc = string.Empty,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 5
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000004),
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 3,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000005),
                CompleteDesc = string.Empty,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 1,
                    Value = 25
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000006),
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 4,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000007),
                CompleteDesc = string.Empty,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_DOUBLE_INCOME_LEVEL,
                    Key = 1,
                    Value = 1
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000024),
                    Message2 = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000025),
                    DoubleBonusGuidIconSpriteName = "heart_click_big",
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 5,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000009),
                CompleteDesc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000019),
                Condition = new GameCondition(){
                    ConditionType = ConditionType.RESOURCE_AMOUNT,
                    Key = 1,
                    Value = 5000
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000010),
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 6,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000011),
                CompleteDesc = string.Empty,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 2,
                    Value = 1
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    OpenDelay = 0.5f,
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000012),
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 7,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000013),
                CompleteDesc = string.Empty,
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_LEVEL,
                    Key = 2,
                    Value = 25
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000014),
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 8,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000015),
                CompleteDesc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000020),
                Condition = new GameCondition(){
                    ConditionType = ConditionType.GENERATOR_DOUBLE_INCOME_LEVEL,
                    Key = 2,
                    Value = 1
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000027),
                    Message2 = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000028),
                    DoubleBonusGuidIconSpriteName = "heart_seconds_big",
                }
            },
            new Table.TutorialQuest()
            {
                TutorialQuestId = 9,
                Desc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000017),
                CompleteDesc = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000021),
                Condition = new GameCondition(){
                    ConditionType = ConditionType.ACCUMULATED_COSTUME_COUNT,
                    Value = 1
                },
                PopupInfo = new TutorialQuestPopupInfo()
                {
                    OpenDelay = 0.5f,
                    Message = GgUtil.GetSystemString(eSystemStringType.Tutorial_2000018),
                }
            },
        };
        // Caches the largest id, 9 with the data above. It is the maximum rather than the count,
        // so it stays correct even if ids skip numbers. Max throws InvalidOperationException on an
        // empty list, so tutorialQuest must keep at least one entry.
        this.maxTutorialQuestId = tutorialQuest.Max(q => q.TutorialQuestId);
        
        // Three daily events, ids 1 to 3. Events 1 and 2 are ADD_RESOURCE on key 2, the same
        // number as the "Gem" entry in resourceDic, with values 30 and 100. Event 3 is ADD_COSTUME
        // with Key 10001 and Value 1.
        this.dailyEventList = new List<Table.DailyEvent>()
        {
            new Table.DailyEvent()
            {
                DailyEventId = 1,
                Reward = new GameAsset()
                {
                    AssetType = AssetType.ADD_RESOURCE,
                    Key = 2,
                    Value = 30,
                }
            },
            new Table.DailyEvent()
            {
                DailyEventId = 2,
                Reward = new GameAsset()
                {
                    AssetType = AssetType.ADD_RESOURCE,
                    Key = 2,
                    Value = 100,
                }
            },
            new Table.DailyEvent()
            {
                DailyEventId = 3,
                Reward = new GameAsset()
                {
                    AssetType = AssetType.ADD_COSTUME,
                    Key = 10001,
                    Value = 1,
                }
            },
        };
    }
    /// <summary>
    /// Returns a new List holding the same generator objects, a shallow copy made by LINQ ToList.
    /// Callers can add, remove or reorder without touching the table, but changing a generator's
    /// properties changes it for everyone. Before Load the source is null and ToList throws
    /// ArgumentNullException.
    /// </summary>
    public List<Table.ResourceGenerator> GetResourceGeneratorList(){
        return resourceGeneratorList.ToList();
    }
    /// <summary>
    /// Same copying behavior as GetResourceGeneratorList, over the passive subset: ids 2 to 11 in
    /// table order.
    /// </summary>
    public List<Table.ResourceGenerator> GetPassiveResourceGeneratorList(){
        return passiveResourceGeneratorList.ToList();
    }
    /// <summary>
    /// Shallow copy of all fifty costume entries in declaration order. Filtering by collection or
    /// by item id is up to the caller.
    /// </summary>
    public List<Table.CostumeItem> GetCostumeItmeList(){
        return costumeItemList.ToList();
    }

    /// <summary>
    /// Shallow copy of the ten shop entries, in collection order 1 to 10.
    /// </summary>
    public List<Table.CostumeItemShop> GetCostumeItemShopList(){
        return costumeItemShopList.ToList();
    }
    /// <summary>
    /// Looks the id up in resourceGeneratorDic. GetGenerator(1) returns the tap generator;
    /// GetGenerator(12) returns null.
    /// </summary>
    public Table.ResourceGenerator GetGenerator(int resourceGeneratorId){
        Table.ResourceGenerator ret = null;
        // The bool result is ignored: when the key is missing, TryGetValue sets ret to null, and
        // that null is returned instead of an exception. Before Load the dictionary itself is null
        // and this line throws NullReferenceException.
        resourceGeneratorDic.TryGetValue(resourceGeneratorId, out ret);
        return ret;
    }
    /// <summary>
    /// Shallow copy of the six skills in declaration order.
    /// </summary>
    public List<Table.TapSkill> GetTapSkillList(){
        return skillList.ToList();
    }
    /// <summary>
    /// Same lookup pattern as GetGenerator: an unknown id such as 7 returns null.
    /// </summary>
    public Table.TapSkill GetTapSkill(int skillId){
        Table.TapSkill ret = null;
        skillDic.TryGetValue(skillId, out ret);
        return ret;
    }
    /// <summary>
    /// Returns 900 seconds, both before and after Load.
    /// </summary>
    public int AdSkillRechargeSeconds(){
        return adSkillRechargeSeconds;
    }
    /// <summary>
    /// Shallow copy of the three upgrade triggers.
    /// </summary>
    public List<Table.ResourceGeneratorUpgradeTrigger> GetResourceGeneratorUpgradeTriggerList(){
        return resourceGeneratorUpgradeTriggerList.ToList();
    }

    /// <summary>
    /// Maps a costume count to a price. Counts of 0 or less use index 0, counts 1 to 10 index the
    /// table directly, and counts of 11 or more scale the last entry by powers of 7. With no upper
    /// limit on the count, the result grows without bound.
    /// </summary>
    public BigInteger GetCostumeCost(int costumeCount){
        // Non-positive counts are clamped to the first price, so a negative count never reaches
        // the list indexer.
        if(costumeCount <= 0){
            return costumeCostList[0];
        }
        // Direct lookup for counts 1 to 10; a count of 3, for example, returns costumeCostList[3].
        if(costumeCount < costumeCostList.Count){
            return costumeCostList[costumeCount];
        }

        // Past the table, the price grows by a factor of 7 per extra costume. Count 11 gives rest
        // 0 and last × 7, count 12 gives last × 49, and count 13 gives last × 343. Here
        // costumeCount is at least 11, so rest + 1 is never negative. BigInteger neither overflows
        // nor loses precision, so very large counts cost only time and memory.
        int rest = costumeCount - costumeCostList.Count;
        return BigInteger.Multiply(costumeCostList.Last(), BigInteger.Pow(7, rest + 1));
    }

    /// <summary>
    /// Returns string.Empty for an unknown id, where GetGenerator returns null. The name is the
    /// localized string stored when Load ran.
    /// </summary>
    public string GetResourceGeneratorName(int resourceGeneratorId){
        Table.ResourceGenerator ret = null;
        if(resourceGeneratorDic.TryGetValue(resourceGeneratorId, out ret)){
            return ret.Name;
        }
        return string.Empty;
    }
    /// <summary>
    /// Returns the stored list itself, not a copy. A caller that adds or removes items changes what
    /// every later caller sees until Load runs again. Returns null before Load.
    /// </summary>
    public List<Table.ShopItem> GetShopItemList(){
        return shopItemList;
    }

    /// <summary>
    /// Returns the stored list directly, like GetShopItemList, so changes made by a caller persist
    /// until the next Load. Returns null before Load.
    /// </summary>
    public List<Table.Achievement> GetAchievementList(){
        return achievementList;
    }

    /// <summary>
    /// Returns an empty string before Load, because of the field initializer.
    /// </summary>
    public string GetFirstConversation(){
        return firstConversation;
    }
    /// <summary>
    /// Returns the stored list directly, not a copy; null before Load.
    /// </summary>
    public List<string> GetRandomConversationList(){
        return randomConversationList;
    }

    /// <summary>
    /// Returns the stored list directly, in ascending id order; null before Load.
    /// </summary>
    public List<Table.TutorialQuest> GetTutorialQuestList(){
        return tutorialQuest;
    }
    /// <summary>
    /// Returns 9 with the current data, and 0 before Load.
    /// </summary>
    public int GetMaxTutorialQuestId(){
        return maxTutorialQuestId;
    }
    /// <summary>
    /// Returns a shallow copy, unlike the shop, achievement, conversation and tutorial getters,
    /// which return their stored lists.
    /// </summary>
    public List<Table.DailyEvent> GetDailyEventList(){
        return dailyEventList.ToList();
    }
}
