/// <summary>
/// Keeps the game's saved player state in static properties, each backed by its own numbered file
/// and loaded on first use. Every persisted property follows one pattern: a private backing field
/// acts as a cache, the getter fills it from a private Load method when it still holds its "empty"
/// value, and the setter updates the field and immediately calls a private Save method that writes
/// the whole value through GSCore. The integer counters (best score, diamonds, magic, refresh) are
/// kept in memory and on disk in the form returned by Love.Base.Encryption.IntIn, and only getters
/// turn them back with IntOut. The static constructor must set the key used by those calls before
/// any property runs, which the language guarantees. Level, SkipLevelInfoOnce and TempPref live
/// only in memory, and the three tutorial constants are fixed board layouts held as XML text.
/// </summary>
public static class MgtCore {
	/// <summary>
	/// Each persisted value has its own file name, and names must stay unique, since two properties
	/// sharing a name would overwrite each other's file; the numbering does not follow declaration
	/// order (magic uses 6, refresh 4).
	/// </summary>
	private const string PREF_FILE_NAME = "0.data";
	private const string BEST_SCORE_FILE_NAME = "1.data";
	private const string GAME_TIPS_INDEX_FILE_NAME = "2.data";
	private const string DIAMOND_FILE_NAME = "3.data";
	private const string MAGIC_FILE_NAME = "6.data";
	private const string REFRESH_FILE_NAME = "4.data";
	private const string SETTING_FILE_NAME = "5.data";
	private const string TUTORIAL_FILE_NAME = "7.data";

	/// <summary>
	/// Serialized list of board cells: 81 DPopItem entries listing a 9 by 9 grid row by row (Y from
	/// 0 to 8, and within each row X from 0 to 8), each with a Color code from 0 to 4; the leading
	/// line break and indentation are part of the constant.
	/// </summary>
	public const string TUTORIAL_1_DATA = "\r\n<ArrayOfDPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>0</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>0</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>0</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>1</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>1</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>1</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>1</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>1</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>1</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>1</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>2</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>2</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>2</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>3</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>3</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>3</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>3</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>4</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>4</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>4</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>4</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>4</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>4</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>5</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>5</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>5</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>5</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>5</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>6</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>6</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>6</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>6</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>6</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>7</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>7</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>8</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>8</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>8</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n</ArrayOfDPopItem>\r\n";
	/// <summary>
	/// Same layout format as the first tutorial board, 81 cells ordered by Y and then X, but with a
	/// different color pattern.
	/// </summary>
	public const string TUTORIAL_2_DATA = "\r\n<ArrayOfDPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>0</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>0</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>0</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>0</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>0</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>1</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>1</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>1</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>1</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>1</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>2</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>2</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>3</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>3</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>3</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>4</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>4</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>4</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>5</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>5</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>5</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>5</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>5</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>5</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>5</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>5</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>7</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>8</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>8</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>8</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>8</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>8</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n</ArrayOfDPopItem>\r\n";
	/// <summary>
	/// Third fixed board in the same 9 by 9, row-major XML format; changing an entry changes only
	/// that cell's color code.
	/// </summary>
	public const string TUTORIAL_3_DATA = "\r\n<ArrayOfDPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>0</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>0</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>0</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>0</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>1</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>1</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>1</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>1</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>1</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>1</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>1</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>2</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>2</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>2</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>2</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>2</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>2</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>2</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>2</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>3</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>3</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>3</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>3</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>3</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>4</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>4</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>4</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>4</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>5</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>5</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>5</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>5</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>5</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>5</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>5</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>5</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>6</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>6</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>6</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>6</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>7</Y>\r\n    <Color>1</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>7</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>7</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>7</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>7</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>0</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>1</X>\r\n    <Y>8</Y>\r\n    <Color>3</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>2</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>3</X>\r\n    <Y>8</Y>\r\n    <Color>4</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>4</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>5</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>6</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>7</X>\r\n    <Y>8</Y>\r\n    <Color>2</Color>\r\n  </DPopItem>\r\n  <DPopItem>\r\n    <X>8</X>\r\n    <Y>8</Y>\r\n    <Color>0</Color>\r\n  </DPopItem>\r\n</ArrayOfDPopItem>\r\n";

	/// <summary>
	/// Because this static class has an explicit static constructor, the runtime runs it before the
	/// first access to any of its members, so the key below is in place before any IntIn or IntOut
	/// call made by the properties.
	/// </summary>
	static MgtCore () {
		// Every encoded counter, in memory and in its file, depends on this key: values written
		// under one key are read back through IntOut with whatever key is set here, so changing it
		// affects how existing saved files are read.
		Love.Base.Encryption.IntKey = 3;
	}

	//等级
	private static int _Level;

	//直接读取游戏设置
	private static MgtCorePref _Pref = null;
	/// <summary>
	/// Saved preferences, read from file the first time the getter finds no cached object.
	/// </summary>
	public static MgtCorePref Pref {
		get {
			// The null check makes loading lazy; once a non-null object is cached, later reads
			// return the same instance without touching the file.
			if (_Pref == null) ReloadPref ();
			return _Pref;
		}
		// Assigning a non-null object caches it and saves it at once; assigning null clears the
		// cache and deletes the preferences file.
		set {
			_Pref = value;
			// After the file is removed, the next get sees the null cache and calls ReloadPref
			// again, so the result then depends on what LoadPref returns with no file present.
			if (_Pref == null) ClearPref ();
			else SavePref (_Pref);
		}
	}
	
	//保存游戏设置
	private static void SavePref (MgtCorePref pref) {
		// Writes the whole object, replacing the previous contents of the preferences file.
		GSCore.Object2File<MgtCorePref> (pref, GSCore.String2FileName(PREF_FILE_NAME));
	}
	//读取游戏设置
	private static MgtCorePref LoadPref () {
		// Returns whatever GSCore reads from the preferences file; the getter stores this result
		// directly in the cache.
		return GSCore.File2Object<MgtCorePref> (GSCore.String2FileName(PREF_FILE_NAME));
	}
	//清除游戏设置
	private static void ClearPref () {
		// Only the file is deleted here; clearing the cached object is done by the Pref setter
		// before this call.
		System.IO.File.Delete (GSCore.String2FileName(PREF_FILE_NAME));
	}
	
	//重新读取游戏设置
	public static void ReloadPref () {
		// Public so callers can drop the cached object and take the file's current contents, for
		// example after the file was written elsewhere; it replaces the cache even when a value
		// was already held.
		_Pref = LoadPref ();
	}
	
	/// <summary>
	/// Plain in-memory flag with no file behind it, so it starts false on each run and keeps
	/// whatever value was last set.
	/// </summary>
	public static bool SkipLevelInfoOnce { set; get; }
	
	/// <summary>
	/// Unlike the counters below, the level is neither encoded nor saved; it is held only in _Level
	/// for the current run.
	/// </summary>
	public static int Level
	{
		get
		{
			return _Level;
		}
		set
		{
			_Level = value;
		}
	}
	
	//历史最高分
	private static int _BestScore = 0;
	/// <summary>
	/// Best score, stored in encoded form in both _BestScore and its file and decoded only when
	/// read.
	/// </summary>
	public static int BestScore {
		get {
			// The cache test compares the encoded field with 0, so while the held encoded value is
			// 0 the getter reads the file again on every access.
			if (_BestScore == 0) _BestScore = LoadBestScore();
			// Decodes on each read, so callers always work with the plain score.
			return Love.Base.Encryption.IntOut(_BestScore);
		}
		// Encodes the given score and saves it right away; it writes whatever value it is given,
		// so any "higher than before" check belongs to the caller.
		set {
			// The encoded value goes to the field and to the file, which keeps the file in the
			// same form that LoadBestScore hands back to the getter.
			_BestScore = Love.Base.Encryption.IntIn(value);
			SaveBestScore (_BestScore);
		}
	}
	
	//保存历史最高分
	private static void SaveBestScore (int bestScore) {
		// Receives the already encoded score from the setter and writes it unchanged.
		GSCore.Object2File<int> (bestScore, GSCore.String2FileName(BEST_SCORE_FILE_NAME));
	}
	//读取历史最高分
	private static int LoadBestScore () {
		// Returns the stored encoded integer as is; the getter decodes it afterwards.
		return GSCore.File2Object<int> (GSCore.String2FileName(BEST_SCORE_FILE_NAME));
	}
	
	/// <summary>
	/// Six tips shown in turn; the count of this array sets the wrap point used by GameTips.
	/// </summary>
	private static string[] _GameTips = new string[] {"每次消除得越多获得分数越多", "未消除的心心少于10个都有奖励", "游戏时使用道具可消除更多心心", "口红可替换任一颜色的心心", "整体颜色不佳时试下香吻", "钻石复活是拯救您的最后利器"};
	/// <summary>
	/// -1 marks the index as not yet loaded from its file; any non-negative value is treated as
	/// loaded.
	/// </summary>
	private static int _GameTipsIndex = -1;
	/// <summary>
	/// Each read returns the current tip and advances to the next, so successive reads rotate
	/// through all six and the position survives restarts through the saved index.
	/// </summary>
	public static string GameTips {
		get {
			// The saved index is used directly as an array position, so it has to be between 0 and
			// 5 for this lookup to succeed.
			string gameTip = _GameTips[GameTipsIndex];
			GameTipsIndex++;
			// Wraps the index: with index 5, tip 5 is returned, the increment makes it 6, which
			// equals the length, and it is set back to 0; that case saves the index twice, first 6
			// and then 0.
			if (GameTipsIndex == _GameTips.Length) GameTipsIndex = 0;
			return gameTip;
		}
	}
	/// <summary>
	/// Private accessor that loads the index lazily and saves every change, so GameTips only has to
	/// read and assign it.
	/// </summary>
	private static int GameTipsIndex {
		get {
			// Only the -1 sentinel triggers loading, so after the first read a stored 0 is used
			// without reading the file again.
			if (_GameTipsIndex == -1) _GameTipsIndex = LoadGameTipsIndex();
			return _GameTipsIndex;
		}
		// Every assignment, including the increment in GameTips, writes the file immediately.
		set {
			_GameTipsIndex = value;
			SaveGameTipsIndex (_GameTipsIndex);
		}
	}
	//保存游戏提示索引
	private static void SaveGameTipsIndex (int gameTipsIndex) {
		GSCore.Object2File<int> (gameTipsIndex, GSCore.String2FileName(GAME_TIPS_INDEX_FILE_NAME));
	}
	//读取游戏提示索引
	private static int LoadGameTipsIndex () {
		return GSCore.File2Object<int> (GSCore.String2FileName(GAME_TIPS_INDEX_FILE_NAME));
	}
	
	
	/// <summary>
	/// In-memory preferences with no file behind them, separate from Pref; values set here are lost
	/// when the program ends.
	/// </summary>
	public static MgtCorePref TempPref { set; get; }

	
	/// <summary>
	/// Encoded diamond count; 0 means "not loaded yet" to the getter below.
	/// </summary>
	private static int _Diamond;
	/// <summary>
	/// Diamond count, loaded lazily, encoded when stored and decoded and capped when read.
	/// </summary>
	public static int Diamond {
		get {
			// As with the best score, an encoded value of 0 is taken as not yet loaded, so the
			// file is consulted again while it stays 0.
			if (_Diamond == 0) _Diamond = LoadDiamond();
			// Reads are capped at 9999: with a stored decoded value of 12000 the getter returns
			// 9999, while the field and file still hold the encoded 12000 until the setter is
			// called.
			return Love.Base.Encryption.IntOut(_Diamond) > 9999 ? 9999 : Love.Base.Encryption.IntOut(_Diamond);
		}
		set {
			// No upper limit is applied when storing; the cap exists only on the read side.
			_Diamond = Love.Base.Encryption.IntIn(value);
			SaveDiamond (_Diamond);
		}
	}
	
	private static void SaveDiamond (int diamond) {
		GSCore.Object2File<int> (diamond, GSCore.String2FileName(DIAMOND_FILE_NAME));
	}
	//读取钻石
	private static int LoadDiamond () {
		// With no diamond file yet, a starting amount is returned instead of reading the file.
		if (!GSCore.String2FileExits(GSCore.String2FileName(DIAMOND_FILE_NAME))) {
			// The default of 10 is returned encoded, matching what the file would hold, so the
			// getter decodes it like a saved value; nothing is written here, so the file is first
			// created only when the setter runs.
			return Love.Base.Encryption.IntIn(10);
		}
		return GSCore.File2Object<int> (GSCore.String2FileName(DIAMOND_FILE_NAME));
	}
	
	private static int _Magic;
	/// <summary>
	/// Magic counter with the same lazy load, encoded storage and 9999 read cap as Diamond, backed
	/// by its own file.
	/// </summary>
	public static int Magic {
		get {
			// Cache refill follows the same rule as Diamond: an encoded 0 sends the getter back to
			// LoadMagic on each read.
			if (_Magic == 0) _Magic = LoadMagic();
			// Same cap as Diamond: the decoded value is limited to 9999 on read but stored
			// uncapped by the setter.
			return Love.Base.Encryption.IntOut(_Magic) > 9999 ? 9999 : Love.Base.Encryption.IntOut(_Magic);
		}
		set {
			_Magic = Love.Base.Encryption.IntIn(value);
			SaveMagic(_Magic);
		}
	}
	
	private static void SaveMagic (int magic) {
		GSCore.Object2File<int>(magic, GSCore.String2FileName(MAGIC_FILE_NAME));
	}
	//读取魔法棒
	private static int LoadMagic () {
		// Missing file means no value has been saved yet, and the starting amount is used.
		if (!GSCore.String2FileExits(GSCore.String2FileName(MAGIC_FILE_NAME))) {
			// Starting amount of 3, returned in encoded form so the getter's IntOut yields 3; the
			// file is not created until Magic is assigned.
			return Love.Base.Encryption.IntIn(3);
		}
		return GSCore.File2Object<int>(GSCore.String2FileName(MAGIC_FILE_NAME));
	}
	
	private static int _Refresh = 0;
	/// <summary>
	/// Refresh counter, built exactly like Diamond and Magic: encoded field and file, lazy load,
	/// 9999 cap on read.
	/// </summary>
	public static int Refresh {
		get {
			if (_Refresh == 0) _Refresh = LoadRefresh();
			// Decodes and caps the cached value; a saved 10000 would be read back as 9999.
			return Love.Base.Encryption.IntOut(_Refresh) > 9999 ? 9999 : Love.Base.Encryption.IntOut(_Refresh);
		}
		set {
			_Refresh = Love.Base.Encryption.IntIn(value);
			SaveRefresh(_Refresh);
		}
	}
	
	private static void SaveRefresh (int refresh) {
		GSCore.Object2File<int>(refresh, GSCore.String2FileName(REFRESH_FILE_NAME));
	}
	//读取刷新
	private static int LoadRefresh () {
		// The existence check separates "never saved" from a saved value, so the default applies
		// only before the first assignment.
		if (!GSCore.String2FileExits(GSCore.String2FileName(REFRESH_FILE_NAME))) {
			return Love.Base.Encryption.IntIn(3);
		}
		return GSCore.File2Object<int>(GSCore.String2FileName(REFRESH_FILE_NAME));
	}



	/// <summary>
	/// Cached sound options; null means the getter has not yet produced a value.
	/// </summary>
	private static MgtCoreSound _Setting = null;
	/// <summary>
	/// Music and sound switches, loaded once and replaced by a default object when loading gives
	/// null.
	/// </summary>
	public static MgtCoreSound Setting {
		get
		{
			if (_Setting == null) _Setting = LoadSetting();
			// Fallback when loading gives null: both Music and Sound start on. This default is
			// only cached and is not written to the file until the setter is used.
			if (_Setting == null) _Setting = new MgtCoreSound () { Music = true, Sound = true };
			return _Setting;
		}
		set
		{
			// Whatever object is assigned, including null, is cached and passed to SaveSetting; a
			// null cache makes the next get load again.
			_Setting = value;
			SaveSetting(_Setting);
		}
	}
	
	//保存音乐
	private static void SaveSetting (MgtCoreSound setting) {
		GSCore.Object2File<MgtCoreSound> (setting, GSCore.String2FileName(SETTING_FILE_NAME));
	}
	//读取音乐
	private static MgtCoreSound LoadSetting () {
		return GSCore.File2Object<MgtCoreSound> (GSCore.String2FileName(SETTING_FILE_NAME));
	}




	/// <summary>
	/// Cached tutorial progress; null means not loaded yet.
	/// </summary>
	private static MgtCoreTutorial _Tutorial = null;
	/// <summary>
	/// Tutorial state, read from its file on first use and replaced with a freshly constructed
	/// object when the load gives null.
	/// </summary>
	public static MgtCoreTutorial Tutorial {
		get
		{
			if (_Tutorial == null) _Tutorial = LoadTutorial();
			// The new default object is kept only in memory; it reaches the file only once it is
			// assigned back through the setter.
			if (_Tutorial == null) _Tutorial = new MgtCoreTutorial ();
			return _Tutorial;
		}
		set
		{
			// Callers that change fields on the object returned by the getter must assign it back
			// here for the change to be saved, since the getter never writes the file.
			_Tutorial = value;
			SaveTutorial(_Tutorial);
		}
	}
	
	//保存教程
	private static void SaveTutorial (MgtCoreTutorial tutorial) {
		// Serializes the whole tutorial object into its file, replacing earlier contents.
		GSCore.Object2File<MgtCoreTutorial> (tutorial, GSCore.String2FileName(TUTORIAL_FILE_NAME));
	}
	//读取教程
	private static MgtCoreTutorial LoadTutorial () {
		// The getter treats a null result from this load as "no saved tutorial" and falls back to
		// a new object.
		return GSCore.File2Object<MgtCoreTutorial> (GSCore.String2FileName(TUTORIAL_FILE_NAME));
	}
	
	
}
