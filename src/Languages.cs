/*
 * Holds every piece of translated UI text as string arrays indexed by a language number, with one
 * nested class for each screen or purpose. Other scripts read an entry as
 * languages.<group>.<field>[langNum], and the callers here take langNum from GameData.langNum.
 * Every array has seven entries. The numbers MainMenu.SetInitialLanguage assigns (0 English, 1
 * French, 2 Dutch, 3 German, 4 Korean) pick among the first five. Start separately loads the
 * stored "language" preference into langVal.
 */
using UnityEngine;

/// <summary>
/// A single scene component that owns one instance of each text group, so callers hold a reference
/// to it rather than to the groups. Nothing here chooses a language: the caller supplies the index
/// and gets an IndexOutOfRangeException if it is negative or 7 or above.
/// </summary>
public class Languages : MonoBehaviour
{
    //set in inspector
    public int langVal;

    //set in inspector
    public MenuTexts menuTexts;
    /// <summary>
    /// Unity's serializer creates an instance for every field of a [System.Serializable] class type
    /// on a MonoBehaviour, so these group fields are not null at runtime even when left unassigned.
    /// Every array inside the groups is NonSerialized, so the inspector shows no text to edit, and
    /// what the game displays is always the initializer in the class body.
    /// </summary>
    public ShopTexts shopTexts;
    public SettingsTexts settingsTexts;
    public CreditsTexts creditsTexts;
    public LevelSelectTexts levelSelectTexts;
    public TutorialTexts tutorialTexts;
    public GameOverTexts gameOverTexts;
    public PopUpTexts popUpTexts;
    public PraiseMessages praiseMessages;
    public ItemSelect1TitleTexts itemSelect1TitleTexts;
    public ItemSelect1LinesTexts itemSelect1LinesTexts;

    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so a fresh install reads index 0.
        // LevelSelect and MainMenu index the arrays with GameData.langNum instead, so this value
        // does not select their text.
        langVal = PlayerPrefs.GetInt("language");
    }

    /// <summary>
    /// Main menu strings. MainMenu.UpdateText writes loading into the countdown label and
    /// dailyreward into the reward label, and MainMenu.ConnectionFailed writes failed over the
    /// countdown.
    /// </summary>
    [System.Serializable]
    public class MenuTexts
    {
        /// <summary>
        /// NonSerialized keeps these arrays out of scene and prefab data, so no stored value can
        /// override them, and changing a translation means editing this initializer. Keep the order
        /// of entries the same in every array, because position is the only thing that ties a
        /// string to a language.
        /// </summary>
        [System.NonSerialized] public string[] shop = { "Shop", "Magasin", "Winkel", "Geschäft", "가게", "商店", "商店" }; //Shop
        [System.NonSerialized] public string[] credits = { "Credits", "Générique", "Erkenning", "Credits", "크레딧", "字幕", "<6>" }; //Credits
        [System.NonSerialized] public string[] dailyreward = { "Daily Reward", "Récompense Quotidienne", "Dagelijkse Beloning", "Tägliche Belohnung", "매일 상", "<5>", "<6>" }; //Daily Reward
        /// <summary>
        /// Shown in the countdown label until MainMenu.UpdateDailyGameCountdown overwrites it with
        /// hours and minutes. For Korean it is written into the separate Korean countdown object,
        /// so entry 4 is read even though other Korean labels are separate objects.
        /// </summary>
        [System.NonSerialized] public string[] loading = { "Loading...", "Chargement...", "Bezig met laden...", "Wird geladen...", "로드 중 ...", "<5>", "<6>" }; //loading
        /// <summary>
        /// Written by ConnectionFailed into whichever countdown object the current language uses,
        /// Korean included.
        /// </summary>
        [System.NonSerialized] public string[] failed = { "Connection failed", "La connexion a échoué", "Verbinding mislukt", "Verbindung fehlgeschlagen", "연결에 실패", "连接失败", "接続に失敗しました" }; //Connection failed
    }

    /// <summary>
    /// Shop screen strings. Its shop array is a separate copy of MenuTexts.shop, so a change to one
    /// title does not reach the other.
    /// </summary>
    [System.Serializable]
    public class ShopTexts
    {
        [System.NonSerialized] public string[] shop = { "Shop", "Magasin", "Winkel", "Geschäft", "가게", "商店", "商店" }; //Shop
        [System.NonSerialized] public string[] lowCoins = { "Low on coins? I've got you covered!", "Pas assez d'or? Je peux t'aider!", "Niet genoeg goud? Ik kan je helpen!", "Nicht genug Gold? Ich kann dir helfen!", "돈이 부족합니까? 제가 해결해 주지요!", "金币不夠吗？让我帮你一下！", "コイン不足か？手伝ってあげる!" }; //Low on coins? I've got you covered!
        [System.NonSerialized] public string[] bestVal = { "Best value!", "Bon valeur!", "Beste koop!", "Bester wert!", "좋은 가치!", "货真价实！", "最も価値がある!" }; //Best value!
        /// <summary>
        /// Label for the gems currency. PopUpTexts.gems is the matching refusal message.
        /// </summary>
        [System.NonSerialized] public string[] gems = { "Gems", "Gemmes", "Edelstenen", "Edelsteine", "보석", "<5>", "<6>" }; //Gems
    }

    /// <summary>
    /// Settings screen labels. version holds only the caption, not a version number.
    /// </summary>
    [System.Serializable]
    public class SettingsTexts
    {
        [System.NonSerialized] public string[] settings = { "Settings", "Paramètres", "Instellingen", "Einstellungen", "설정", "设定", "設定" }; //Settings
        [System.NonSerialized] public string[] sound = { "Sound", "Son", "Geluid", "Geräusch", "소리", "声音", "サウンド" }; //Sound
        [System.NonSerialized] public string[] music = { "Music", "Musique", "Muziek", "Musik", "음악", "音乐", "音楽 (BGM)" }; //Music
        /// <summary>
        /// The language label is itself translated, so the setting's name changes with the chosen
        /// language.
        /// </summary>
        [System.NonSerialized] public string[] language = { "Language", "Langue", "Taal", "Sprache", "언어", "語言", "言語" }; //Language
        [System.NonSerialized] public string[] version = { "Version", "Version", "Versie", "Version", "버전", "版本", "バージョン" }; //Version
        [System.NonSerialized] public string[] restore = { "Restore purchases", "Restaurer les achats", "Herstel aankopen", "Käufe wiederherstellen", "구매를 복원", "<5>", "<6>" }; //Restore purchases
    }

    /// <summary>
    /// Credits section headings. These are role titles only and contain no names.
    /// </summary>
    [System.Serializable]
    public class CreditsTexts
    {
        [System.NonSerialized] public string[] producer = { "Producer", "Producteur", "Producent", "Produzent", "프로듀서", "制作人", "プロデューサー" }; //Producer
        [System.NonSerialized] public string[] visuals = { "Visuals", "Illustrations", "Illustraties", "Bildmaterial", "미술", "美术", "イラストレーター" }; //Visuals
        [System.NonSerialized] public string[] design = { "Design", "Conception", "Ontwerp", "Spieldesign", "게임 디자인", "设计师", "デザイン" }; //Design
        [System.NonSerialized] public string[] programming = { "Programming", "Programmation", "Programmering", "Programmierung", "프로그래밍", "程序", "プログラマー" }; //Programming
        [System.NonSerialized] public string[] music = { "Music", "Musique", "Muziek", "Musik", "음악", "音乐", "音楽" }; //Music
        [System.NonSerialized] public string[] localisation = { "Localisation", "Traduction de la Langue", "Taal Vertaling", "Sprachübersetzung", "언어", "<5>", "<6>" }; //Localisation
        [System.NonSerialized] public string[] additionalProg = { "Additional Programming", "Programmation Additionnelle", "Aanvullende Programmering", "Zusätzliche Programmierung", "추가 프로그래밍", "<5>", "<6>" }; //Additional Programming
        [System.NonSerialized] public string[] animation = { "Animation", "Animation", "Animatie", "Animation", "애니메이션", "<5>", "<6>" }; //Animation
        [System.NonSerialized] public string[] thanks = { "Special Thanks", "Remerciement Spécial", "Bijzondere Dank", "Besonderer Dank", "도와주신 분", "特别感谢", "スペシャルサンクス" }; //Special Thanks
    }

    /// <summary>
    /// Level select labels. LevelSelect.TextUpdate copies kitchen, picnic and comingsoon into its
    /// text objects for every language except 4, where it shows separate Korean objects and reads
    /// none of these.
    /// </summary>
    [System.Serializable]
    public class LevelSelectTexts
    {
        [System.NonSerialized] public string[] kitchen = { "Kitchen", "Cuisine", "Keuken", "Küche", "부억", "厨房", "キッチン" }; //Kitchen
        [System.NonSerialized] public string[] picnic = { "Picnic", "Pique-nique", "Picknick", "Picknick", "피크닉", "野餐", "ピクニック" }; //Picnic
        [System.NonSerialized] public string[] comingsoon = { "Coming Soon", "Bientôt disponible", "Binnenkort beschikbaar", "Bald verfügbar", "곧 나옵니다", "很快到来", "<6>" }; //Coming Soon
    }

    /// <summary>
    /// Tutorial prompt, one line per language in the shared order.
    /// </summary>
    [System.Serializable]
    public class TutorialTexts
    {
        [System.NonSerialized] public string[] instructions = { "Hold and move to bounce!", "Maintenez enfoncé et bougez pour rebondir!", "Vasthouden en bewegen om te stuiteren", "Hold and move to bounce!", "튀어 오르도록 누른 상태애서 움직이세요", "抓住并移动就可以弹跳！", "画面を押しながら、親指を動くと、弾むことができる" }; //Hold and move to bounce!
    }

    [System.Serializable]
    public class GameOverTexts
    {
        [System.NonSerialized] public string[] gameover = { "Game Over", "Jeu terminé", "Game Over", "Game Over", "게임 오버", "游戏结束", "Game Over" }; //Game Over
        /// <summary>
        /// Each entry ends in a colon and a space so a score can be appended directly. For example,
        /// "High score: " + 120 gives "High score: 120".
        /// </summary>
        [System.NonSerialized] public string[] highscore = { "High score: ", "Score élevé: ", "Hoogste score: ", "High score: ", "높은 점수: ", "高分: ", "高得点: " }; //High score [int]
    }

    /// <summary>
    /// Messages for refused actions. LevelSelect.TextUpdate writes stars into its star pop-up for
    /// every language except Korean.
    /// </summary>
    [System.Serializable]
    public class PopUpTexts
    {
        [System.NonSerialized] public string[] coins = { "You don't have enough coins!", "Vous n'avez pas assez d'or!", "Je hebt niet genoeg goud!", "Du hast nicht genug Gold!", "돈이 모자라요!", "你不夠金币！", "コインが足りません!" }; //You don't have enough coins!
        [System.NonSerialized] public string[] stars = { "You don't have enough stars!", "Vous n'avez pas assez d'étoiles!", "Je hebt niet genoeg sterren!", "Du hast nicht genug Sterne!", "별이 모자라요!", "没有足够的星！", "必要の星の数が足りません!" }; //You don't have enough stars!
        [System.NonSerialized] public string[] gems = { "You don't have enough gems!", "Vous n'avez pas assez gemmes!", "Je hebt niet genoeg edelstenen!", "Du hast nicht genug Edelsteine!", "보석 모자라요!", "<5>", "<6>" }; //You don't have enough gems!
        [System.NonSerialized] public string[] confirm = { "Are you sure?", "Êtes-vous sûr?", "Weet je het zeker?", "Bist du sicher?", "확실해?", "<5>", "<6>" }; //Are you sure?
    }

    /// <summary>
    /// Short praise lines. Each field is one kind of praise, with all its languages in the one
    /// array.
    /// </summary>
    [System.Serializable]
    public class PraiseMessages
    {
        [System.NonSerialized] public string[] great = { "Great!", "Génial!", "Super!", "Super!", "좋아!", "太好了！", "<6>" }; //Great!
        [System.NonSerialized] public string[] amazing = { "Amazing!", "Fantastique!", "Fantastisch!", "Tolle!", "환상적!", "好极了！", "<6>" }; //Amazing!
        [System.NonSerialized] public string[] recovery = { "Nice save!", "Bon arrêt!", "Nice bespaar!", "Nizza halt!", "좋은 중지!", "<5>", "今のは危なかった!" }; //Nice save!
        [System.NonSerialized] public string[] flip = { "Wonderful flip!", "Formidable tourner!", "Geweldig flip!", "Wunderbarer flip!", "멋진 플립!", "<5>", "今のフリップは素晴らしかった!" }; //Wonderful flip!
    }

    /// <summary>
    /// Item names for the first item select screen. Field names are fixed keys and can differ from
    /// the displayed name: toaster shows "Toasty" at entry 0, so look items up by field, not by
    /// their English text.
    /// </summary>
    [System.Serializable]
    public class ItemSelect1TitleTexts
    {
        /// <summary>
        /// Both item classes declare the same twenty fields in the same order, from toaster to
        /// bananas, so adding an item means adding a field to each.
        /// </summary>
        [System.NonSerialized] public string[] toaster = { "Toasty", "Toasteur", "Toaster", "Toaster", "토스터", "多士炉", "トースター" }; //Toasty
        [System.NonSerialized] public string[] blender = { "Blendo", "Mixeur", "Blender", "Mixer", "믹서기", "搅拌机", "ブレンダー" }; //Blendo
        [System.NonSerialized] public string[] fridge = { "Fridge", "Frigo", "IJskast", "Kühlschrank", "냉장고", "冰箱", "冷蔵庫" }; //Fridge
        [System.NonSerialized] public string[] steamer = { "Steamy", "Cuiseur Vapeur", "Stomer", "Dampfkochtopf", "찜기", "火炉", "レンジ" }; //Steamy
        [System.NonSerialized] public string[] spatula = { "Spatula", "Spatule", "Spatel", "Spatel", "주걱", "抹刀", "スパチュラ" }; //Spatula
        [System.NonSerialized] public string[] kettle = { "Kettle", "Bouilloire", "Waterkoker", "Wasserkessel", "주전자", "水壶", "ケトル" }; //Kettle
        [System.NonSerialized] public string[] frypan = { "Frypan", "Poêle", "Pan", "Pfanne", "후라이 팬", "平锅", "フライパン" }; //Frypan
        [System.NonSerialized] public string[] teacup = { "Teacup", "Tasse", "Theekopje", "Teetasse", "찻잔", "茶碗", "ティーカップ" }; //Teacup
        [System.NonSerialized] public string[] saltandpepper = { "Salt & Pepper", "Sel et Poivre", "Peper en zout", "Salz und Pfeffer", "소금과 호추", "盐和胡椒", "塩とコショウ" }; //Salt & Pepper
        [System.NonSerialized] public string[] plates = { "Plates", "Assiettes", "Borden", "Teller", "접시", "盘子", "皿" }; //Plates
        [System.NonSerialized] public string[] sandwich = { "Sandy", "Sandwich", "Boterham", "Sandwich", "샌드위치", "<5>", "<6>" }; //Sandy
        [System.NonSerialized] public string[] wine = { "Bottle", "Bouteille", "Fles", "Flasche", "병", "<5>", "<6>" }; //Bottle
        [System.NonSerialized] public string[] ball = { "Ball", "Ballon", "Bal", "Ball", "공", "<5>", "<6>" }; //Ball
        [System.NonSerialized] public string[] basket = { "Picnic Basket", "Panier Pique-Nique", "Picknickmand", "Picknickmand", "소풍 바구니", "<5>", "<6>" }; //Picnic Basket
        [System.NonSerialized] public string[] jug = { "Jug", "Cruche", "Kruik", "Krug", "냄비", "<5>", "<6>" }; //Jug
        [System.NonSerialized] public string[] watermelon = { "Melony", "Pastèque", "Watermeloen", "Wassermelone", "수박", "<5>", "<6>" }; //Melony
        [System.NonSerialized] public string[] cookies = { "Cookie", "Biscuits", "Koekjes", "Kekse", "쿠키", "<5>", "<6>" }; //Cookie
        [System.NonSerialized] public string[] pie = { "Pie", "Tarte", "Taart", "Kuchen", "파이", "<5>", "<6>" }; //Pie
        [System.NonSerialized] public string[] salad = { "Bowl of Salad", "Bol de Salade", "Kom met salade", "Schüssel Salat", "샐러드 그릇", "<5>", "<6>" }; //Bowl of Salad
        [System.NonSerialized] public string[] bananas = { "Bananas", "Bananes", "Bananen", "Bananen", "바나나", "<5>", "<6>" }; //Bananas


    }

    /// <summary>
    /// One tagline per item, using the same field names as ItemSelect1TitleTexts so a title and its
    /// line can be paired by key. There is no fallback here: a caller gets exactly the string
    /// stored at its language index.
    /// </summary>
    [System.Serializable]
    public class ItemSelect1LinesTexts
    {
        [System.NonSerialized] public string[] toaster = { "The hottest thing since sliced bread", "Meilleur que du pain", "En je broodjes zijn gebakken", "Heißer wie Brot", "뜨거운 맛을 봐라!", "", "" }; //The hottest thing since sliced bread
        [System.NonSerialized] public string[] blender = { "He likes to mix things up", "Il mélange tout", "Alles draait hij in de soep", "Kann alles mengen", "이것 저것 섞는것을 좋아헤요", "", "" }; //He likes to mix things up
        [System.NonSerialized] public string[] fridge = { "Just trying to keep his cool", "Toujours froid", "Koel en cool", "Sehr cool", "캡으로 쿨한", "", "" }; //Just trying to keep his cool
        [System.NonSerialized] public string[] steamer = { "Innocent on the outside, steamy on the inside", "Peut avoir des vapeurs parfois", "Krijgt af en toe wat vapeurs", "Der Dampf kann dir schaden", "겉은 얌잔한데 속은 엄청 뜨거워", "", "" }; //Innocent on the outside, steamy on the inside
        [System.NonSerialized] public string[] spatula = { "Be careful what you say, he might flip out", "Le meilleur ami du chef", "Kan ieder moment flippen", "<3>", "말조심해,걔 완전히 뒤집어질거야", "", "" }; //Be careful what you say, he might flip out
        [System.NonSerialized] public string[] kettle = { "Everyone needs to blow off some steam occasionally", "Quand l'eau bout...", "Licht ontvlambaar", "Wann das Wasser kocht...", "끓이기 전문가", "", "" }; //Everyone needs to blow off some steam occasionally
        [System.NonSerialized] public string[] frypan = { "Kitchen utensil or weapon?", "Quand ça semble noir, c'est trop tard", "Kan ook dienen bij een inbraak...", "Wann das ist schwarz, es ist zu spät", "총알도 막는...", "", "" }; //Kitchen utensil or weapon?
        [System.NonSerialized] public string[] teacup = { "Don't underestimate the little guy", "Petite mais pas facile", "Klein, maar niet te onderschatten", "Klein aber nicht einfach", "작은 거인", "", "" }; //Don't underestimate the little guy
        [System.NonSerialized] public string[] saltandpepper = { "A dynamic duo", "Toujours ensemble", "Een olijk duo", "Ein dynamisches Duo", "다이나믹 듀오", "", "" }; //A dynamic duo
        [System.NonSerialized] public string[] plates = { "Break one and the others will follow", "Si tu casse une, les autres suivrent aussi", "Als je er één breekt, zal de rest snel volgen", "Wann einz brecht, brechen Sie all", "한개 깨지면, 모두 다 깨져", "", "" }; //Break one and the others will follow
        [System.NonSerialized] public string[] sandwich = { "She's not actually a witch or made of sand", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] wine = { "He doesn't complain THAT much", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] ball = { "", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] basket = { "", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] jug = { "", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] watermelon = { "A sweet mother of 4", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] cookies = { "", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] pie = { "", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] salad = { "He wanted the game to be called 'Salad Toss'", "", "", "", "", "", "" };
        [System.NonSerialized] public string[] bananas = { "", "", "", "", "", "", "" };
    }
}
