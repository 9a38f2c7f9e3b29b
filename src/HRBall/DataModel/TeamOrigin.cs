/*
 * Lists twelve team origins with explicit values 1 to 12. Each one is tagged with an attribute
 * giving its league, full and short display names, sprite name, sort order and one-character
 * abbreviation. Values 1 to 6 belong to League.CENTRAL and values 7 to 12 to League.PACIFIC.
 */
namespace HRBall.DataModel
{
    /// <summary>
    /// No member has the value 0, so default(TeamOrigin) names no team, and Team.preferedTeam uses
    /// TeamOrigin? to express no origin. SortOrder differs from the numeric order: PACIFIC members
    /// take 1 to 6 and CENTRAL members take 7 to 12, so sorting by it lists PACIFIC first. For
    /// example, the member with value 8 sorts first, and the member with value 1 sorts eighth. An
    /// enum cannot be an attribute, so [TeamOrigin(...)] binds to an attribute class, not to this
    /// enum. Because the values are explicit, reordering the members does not change their numbers.
    /// </summary>
    public enum TeamOrigin
    {
        /// <summary>
        /// 読売巨人
        /// </summary>
        [TeamOrigin(League = League.CENTRAL, FullName = "Yomiuri Giants", ShortName = "Yomiuri", SpriteName = "giants", SortOrder = 8, AbbName = "巨")]
        YOMIURI_GIANTS = 1,

        /// <summary>
        /// 中日ドラゴンズ
        /// </summary>
        [TeamOrigin(League = League.CENTRAL, FullName = "Chunichi Dragons", ShortName = "Chunichi", SpriteName = "dragons", SortOrder = 11, AbbName = "中")]
        CHUNICHI_DRAGONS = 2,

        /// <summary>
        /// 阪神タイガース
        /// </summary>
        [TeamOrigin(League = League.CENTRAL, FullName = "Hanshin Tigers", ShortName = "Hanshin", SpriteName = "hanshin", SortOrder = 9, AbbName = "神")]
        HANSHIN_TIGERS = 3,

        /// <summary>
        /// 東京ヤクルトスワローズ
        /// </summary>
        [TeamOrigin(League = League.CENTRAL, FullName = "Tokyo Yakult Swallows", ShortName = "Yakult", SpriteName = "swallows", SortOrder = 7, AbbName = "ヤ")]
        TOKYO_YAKULT_SWALLOWS = 4,

        /// <summary>
        /// 広島東洋カープ
        /// </summary>
        [TeamOrigin(League = League.CENTRAL, FullName = "Hiroshima Toyo Carp", ShortName = "Hiroshima", SpriteName = "carp", SortOrder = 10, AbbName = "広")]
        HIROSHIMA_TOYO_CARP = 5,

        /// <summary>
        /// 横浜DeNAベイスターズ
        /// </summary>
        [TeamOrigin(League = League.CENTRAL, FullName = "YOKOHAMA DeNA BAYSTARS", ShortName = "DeNA", SpriteName = "baystars", SortOrder = 12, AbbName = "D")]
        YOKOHAMA_DENA_BAYSTARS = 6,
        /// <summary>
        /// 埼玉西武ライオンズ
        /// </summary>
        [TeamOrigin(League = League.PACIFIC, FullName = "Saitama Seibu Lions", ShortName = "Seibu", SpriteName = "lions", SortOrder = 4, AbbName = "西")]
        SAITAMA_SEIBU_LIONS = 7,

        /// <summary>
        /// 福岡ソフトバンクホークス
        /// </summary>
        [TeamOrigin(League = League.PACIFIC, FullName = "Fukuoka SoftBank Hawks", ShortName = "SoftBank", SpriteName = "hawks", SortOrder = 1, AbbName = "ソ")]
        FUKUOKA_SOFTBANK_HAWKS = 8,
        /// <summary>
        /// 千葉ロッテマリーンズ
        /// </summary>
        [TeamOrigin(League = League.PACIFIC, FullName = "Chiba Lotter Marines", ShortName = "Lotte", SpriteName = "marines", SortOrder = 3, AbbName = "ロ")]
        CHIBA_LOTTE_MARINES = 9,
        /// <summary>
        /// 北海道日本ハムファイターズ
        /// </summary>
        [TeamOrigin(League = League.PACIFIC, FullName = "Hokkaido Nippon-Ham Fighters", ShortName = "Nippon-Ham", SpriteName = "fighters", SortOrder = 2, AbbName = "日")]
        HOKKAIDO_NIPPONHAM_FIGHTERS = 10,
        /// <summary>
        /// オリックスバファローズ
        /// </summary>
        [TeamOrigin(League = League.PACIFIC, FullName = "ORIX Buffaloes", ShortName = "ORIX", SpriteName = "buffaloes", SortOrder = 5, AbbName = "オ")]
        ORIX_BUFFALOES = 11,
        /// <summary>
        /// 東北楽天ゴールデンイーグルス
        /// </summary>
        [TeamOrigin(League = League.PACIFIC, FullName = "Tohoku Rakuten Golden Eagles", ShortName = "Rakuten", SpriteName = "eagles", SortOrder = 6, AbbName = "楽")]
        TOHOKU_RAKUTEN_GOLDEN_EAGLES = 12,
    }
}
