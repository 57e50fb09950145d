/*
 * Plays a frame animation on a BaseSprite by stepping through patternList, a sequence of sprite
 * indices, and calling setPattern whenever the shown index changes. Time is counted in 1/60-second
 * ticks built from Time.deltaTime, and a step happens when timeCnt reaches patternTime. Groups
 * written as rN(...) in the pattern string become RandomAnime entries under negative keys, which
 * play their own inner sequence with an N percent chance and are skipped otherwise. updateAnime
 * returns true once a non-looping list runs out; setAnimeParam and setUseFlag(true) prepare it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class SpriteAnime : MonoBehaviour {
	public int time = 0;
    public int timeCnt = 0;
	public int patternTime = 0;
    private float realTime = 0f;
	public List<int> patternList = new List<int>();
	public int now_pIndex = 0;
	public int now_pNo = 0;
	public bool loopFlag = true;
	public bool useFlag = false;
	public bool initFlag = true;
	public BaseSprite sprite;
    public bool countAutoFlag = true;

	public string animeName = "";
	
	public SpriteAnime() {
		
	}

    /// <summary>
    /// Matches r or R, digits, then parentheses holding only digits and colons.
    /// </summary>
    private static Regex RANDOM_REGEX = new Regex("r[0-9]+\\((\\d|:)+\\)", RegexOptions.IgnoreCase);
    private Dictionary<int, RandomAnime> randAnimeMap = new Dictionary<int, RandomAnime>();
    public class RandomAnime {
        private int randomPer;
        private List<int> paramList = new List<int>();
        private int number = 0;
        private int nowIndex = 0;
        private bool randCheckFlag = false;
        private bool useFlag = false;
        public RandomAnime(int num, int rand, string listStr, params char[] delimiter) {
            this.number = num;
            this.randomPer = rand;
            string[] list_str_split = listStr.Split(delimiter);
            this.paramList.Clear();
            foreach (string sp in list_str_split) {
                int sp_int = 0;
                if (int.TryParse(sp, out sp_int)) {
                    this.paramList.Add(sp_int);
                }
            }
        }
        public void init() {
            this.nowIndex = 0;
            this.randCheckFlag = false;
            this.useFlag = false;
        }
        public bool isCheckRand() {
            return this.randCheckFlag;
        }
        /// <summary>
        /// Rolls 1 to 100 once, so a randomPer of 30 succeeds when r &lt;= 30, and 0 or less never
        /// succeeds. On failure nowIndex jumps to the end, so the next addIndex reports the group
        /// as finished.
        /// </summary>
        public bool checkRand() {
            this.randCheckFlag = true;
            int r = Random.Range(1, 101);
            if (this.randomPer >= r) {
                this.useFlag = true;
                return true;
            }
            else {
                this.useFlag = false;
                this.nowIndex = this.paramList.Count;
                return false;
            }
        }
        public int getNowPutternIndex() {
            return this.paramList[this.nowIndex];
        }
        public bool addIndex() {
            this.nowIndex++;

            if (this.nowIndex >= this.paramList.Count) {
                return true;
            }
            return false;
        }
    }
	
	public static SpriteAnime create(string name, GameObject obj) {
        var anime = obj.AddComponent<SpriteAnime>();
		anime.animeName = name;
		anime.init();
		return anime;
	}
	
	public void init() {
		time = 0;
        this.timeCnt = 0;
        this.realTime = 0;
		now_pIndex = 0;
		now_pNo = 0;
		initFlag = true;
	}
    
    public bool updateAnime() {
        if (!useFlag) return false;
        if (sprite == null) return false;

        // A time of 0 or less marks a fresh start, after init or after a loop wrap sets it to -8.
        // The current entry is shown without advancing, and counting restarts from 0.
        if (time <= 0) {
            now_pNo = this.getNowPutternNumber(now_pIndex);
            this.setPattern();
            time = 0;
        }
        else if (patternTime == 0 || timeCnt >= patternTime) {
            if (this.nextAnime()) {
                return true;
            }
        }
        
        if (this.countAutoFlag) {
            this.realTime += Time.deltaTime;
            if (this.realTime >= (1f/60f)) {
                // With a deltaTime of 0.04, realTime holds 2.4 ticks, so f = 2, time and timeCnt
                // grow by 2, and about 0.0067 s carries over to the next frame.
                int f = (int) (this.realTime / (1f/60f));
                time += f;
                timeCnt += f;
                this.realTime -= ((1f/60f) * f);
            }
        }
        return false;
        
    }

    private void setPattern() {
        if (sprite == null) {
            return;
        }
        sprite.setPattern(now_pNo);
    }

    /// <summary>
    /// addIndex returns 0 while a random group still has entries, so now_pIndex stays on the
    /// group's slot and only the group's inner index moves. Past the end of the list it either
    /// wraps to index 0 or, without loopFlag, disables itself and returns true.
    /// </summary>
    private bool nextAnime() {
        this.timeCnt -= this.patternTime;
        now_pIndex += this.addIndex(now_pIndex);
        if (now_pIndex >= this.patternList.Count) {
            if (this.loopFlag) {
                this.time = -8;
                now_pIndex = 0;
                now_pNo = this.getNowPutternNumber(now_pIndex);
                if (this.useFlag) {
                    this.setPattern();
                }
            }
            else {
                this.useFlag = false;
                return true;
            }
        }
        else {
            now_pNo = this.getNowPutternNumber(now_pIndex);
            if (this.useFlag) {
                this.setPattern();
            }
        }
        return false;
    }

    /// <summary>
    /// A negative entry is rolled the first time it is reached. On a failed roll, timeCnt is topped
    /// up so nextAnime's subtraction leaves it unchanged, and nextAnime skips past the group at
    /// once and resets it, so the group rolls again on the next pass.
    /// </summary>
    private int getNowPutternNumber(int now_pIndex) {
        int i = this.patternList[now_pIndex];
        if (i < 0) {
            RandomAnime anime = this.randAnimeMap[i];
            if (!anime.isCheckRand()) {
                if (anime.checkRand()) {
                } else {
                    this.timeCnt += this.patternTime;
            	    if (this.nextAnime()) {
                        return now_pNo;
                    }
                    return now_pNo;
                }
            }
            return anime.getNowPutternIndex();
        }
        else {
            return i;
        }
    }
    /// <summary>
    /// Returns how far now_pIndex moves: 1 for a plain entry or after a random group's last entry,
    /// which also resets the group, and 0 while the group still has entries.
    /// </summary>
    private int addIndex(int now_pIndex) {
        int i = this.patternList[now_pIndex];
        if (i < 0) {
            RandomAnime anime = this.randAnimeMap[i];
            if (anime.addIndex()) {
                anime.init();
                return 1;
            }
            return 0;
        }
        else {
            return 1;
        }
    }
	
	public void setSprite(BaseSprite s) {
		this.sprite = s;
	}
	public void setPatternList(List<int> list) {
		this.patternList = new List<int>(list);
	}
	/// <summary>
	/// "all" expands to every index of the sprite's sheet, so 3 sprites with delimiter ',' give
	/// "0,1,2". With no delimiter a space is used, which Split with no separators also breaks on.
	/// With no sprite set, nothing changes.
	/// </summary>
	public void setPatternList(string listStr, params char[] delimiter) {
        if (listStr == "all") {
            if (this.sprite != null) {
                Sprite[] list = this.sprite.getSprites();
                listStr = "";
                for (int i=0; i<list.Length; i++) {
                    listStr += i.ToString();
                    if (i != list.Length-1) {
                        listStr += (delimiter != null && delimiter.Length > 0) ? delimiter[0] : ' ';
                    }
                }
            }
            else {
                return;
            }
        }
        this.randAnimeMap.Clear();
        Match m = null;
        int count = -1;
        // With delimiter ':', "0:1:r50(2:3):4" becomes "0:1:-1:4", and key -1 maps to a 50% group
        // playing 2 then 3. Repeated identical group texts are all replaced with the first key, so
        // they share one RandomAnime.
        while (true) {
            m = RANDOM_REGEX.Match(listStr);
            if (m.Success) {
                string anim_str = StringUtil.getBetween("(", ")", m.Value);
                int percent = int.Parse(StringUtil.getBetween("r", "(", m.Value));
                listStr = listStr.Replace(m.Value, ""+count);
                this.randAnimeMap.Add(count, new RandomAnime(count, percent, anim_str, delimiter));
                count--;
            }
            else {
                break;
            }
        }
        // Tokens that do not parse as integers are dropped.
        this.patternList.Clear();
        string[] list_str_split = listStr.Split(delimiter);
            foreach (string sp in list_str_split) {
                int sp_int = 0;
                if (int.TryParse(sp, out sp_int)) {
                    this.patternList.Add(sp_int);
                }
            }
    }
	
	public void setPatternTime(int time) {
		patternTime = time;
	}
	
	public void setLoopFlag(bool flag) {
		loopFlag = flag;
	}
	
    public void setUseFlag(bool flag) {
        this.useFlag = flag;
    }
    public bool isUseFlag() {
        return this.useFlag;
    }

    public void setCountAutoFlag(bool flag) {
        this.countAutoFlag = flag;
    }
    public bool isCountAutoFlag() {
        return this.countAutoFlag;
    }
	
	public void setAnimeParam(bool loop_flag, int pattern_time, string list_str, params char[] delimiter) {
		this.init();
		this.setPatternTime(pattern_time);
		this.setPatternList(list_str, delimiter);
		this.setLoopFlag(loop_flag);
	}
}
