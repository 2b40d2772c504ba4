/*
 * Runs a level editor for a maze of 256 cells, each with six wall children. In edit mode, dragging
 * hides every wall collider under the pointer and stacks it for undo. Buttons rebuild the grid
 * prefab for a level number, hide the walls listed in that level's text resource, print the names
 * of all hidden walls as a '#'-separated string in the same format, or undo the last hide. Create
 * must fill lines before printing reads it, and it clears the undo stack on each rebuild. In test
 * mode, holding a direction button moves the ball instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class Test : MonoBehaviour 
{

    /// <summary>
    /// World units the ball moves on each frame that a direction button is held.
    /// </summary>
    const float BUTTON_SPEED    = 2.3f;
    int mNo;
    bool mTouchStart;
    GameObject mBall;
    /// <summary>
    /// Six walls per cell for 256 cells, stored in order: cell 1 walls 1 to 6, then cell 2, and so
    /// on. Create fills it.
    /// </summary>
    private GameObject[] lines = new GameObject[256 * 6];  
    /// <summary>
    /// Walls hidden by dragging, with the most recent last, so ButtonClicked(2) restores them in
    /// reverse order.
    /// </summary>
    private ArrayList mUndoObj = new ArrayList();
    private Vector3 mPos = Vector3.zero;
    public bool mIsTest;
    public bool mIsEscape = true;
    public int mLevelNo = 1;

    // Use this for initialization
    void Start () 
    {
        mBall = GameObject.Find("Ball");
    }

    /// <summary>
    /// Creates one empty file per number from aStartFrom to aEnd inclusive, so 1 and 3 give 1.txt,
    /// 2.txt and 3.txt. File.Create truncates any existing file, and Dispose releases the handle.
    /// </summary>
    private void CreateTxtFile(int aStartFrom, int aEnd)
    {
        Debug.Log("CREATE");
        for(int i = aStartFrom; i <= aEnd; i++)
        {
            File.Create(Application.dataPath + "/resources/MazeGame/Level_data/Hexa_Level_Data/Hexa_16/" + i + ".txt").Dispose();
        }
    }
    
    /// <summary>
    /// Shifts cells C_17 to C_256 (rows 2 to 16) left by an offset that grows by 5 along each row:
    /// the first cell moves 5 and the sixteenth moves 80. The offset resets per row, row 1 stays
    /// put, and repeated calls add up.
    /// </summary>
    private void MoveX()
    {
        Vector2 cellPosition = Vector2.zero;
        int no = 17;
        float moveX = 5;
        for(int j = 2; j <= 16; j++)
        {
            for(int i = 1; i <= 16; i++)
            {
                cellPosition = GameObject.Find("C_" + no).GetComponent<RectTransform>().anchoredPosition;
                cellPosition.x -= moveX;
                GameObject.Find("C_" + no).GetComponent<RectTransform>().anchoredPosition = cellPosition;
                no++;
                moveX += 5;
            }
            moveX = 5;
        }
    }

    /// <summary>
    /// Raises every cell of a row by the same amount, 5 more per row: row 2 moves 5 and row 16
    /// moves 75. Repeated calls add up.
    /// </summary>
    private void MoveY()
    {
        Vector2 cellPosition = Vector2.zero;
        int no = 17;
        float moveY = 5;
        for(int j = 2; j <= 16; j++)
        {
            for(int i = 1; i <= 16; i++)
            {
                cellPosition = GameObject.Find("C_" + no).GetComponent<RectTransform>().anchoredPosition;
                cellPosition.y += moveY;
                Debug.Log(no);
                GameObject.Find("C_" + no).GetComponent<RectTransform>().anchoredPosition = cellPosition;
                no++;
            }
            moveY += 5;
        }
    }

    void Update()
    {
        if(mIsTest)
        {
            CheckButton();
        }
        else
        {
             // Runs on every frame the button is held. A hidden wall's collider is disabled, so
             // later frames don't record it twice.
             if (Input.GetMouseButton(0))
            {
                Collider2D[] allHit = Physics2D.OverlapPointAll(Input.mousePosition);
                if (allHit != null)
                {
                    if (allHit.Length > 0)
                    {
                        for (int i = 0; i < allHit.Length; i++)
                        {
                            mUndoObj.Add(allHit[i].gameObject);
                            allHit[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears mIsEscape for 0.1 s, then sets it again. It only runs when started with
    /// StartCoroutine.
    /// </summary>
    private IEnumerator Escape()
    {
        mIsEscape = false;
        yield return new WaitForSeconds(.1f);
        Debug.Log("Undo");
        mIsEscape = true;
    } 

    /// <summary>
    /// A press on any object whose name contains "Button_" arms the drag. While the button is held,
    /// the button under the pointer sets the direction each frame, so sliding onto another button
    /// turns the ball without a new press. Release disarms the drag.
    /// </summary>
    private void CheckButton()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Collider2D hit = Physics2D.OverlapPoint(Input.mousePosition);
            if (hit != null)
            {
                if (hit.gameObject.name.Contains("Button_"))
                {
                    mTouchStart = true;
                    mPos = mBall.transform.position;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Collider2D hit = Physics2D.OverlapPoint(Input.mousePosition);
            // A hit on an object that is not one of the four direction buttons still writes back
            // the ball's unchanged position.
            if(hit != null && mTouchStart)
            {
                mPos = mBall.transform.position;
                if (hit.gameObject.name == "Button_1")
                {
                    mPos.x -= BUTTON_SPEED;
                }
                else if (hit.gameObject.name == "Button_2")
                {
                    mPos.y += BUTTON_SPEED;
                }
                else if (hit.gameObject.name == "Button_3")
                {
                    mPos.x += BUTTON_SPEED;
                }
                else if (hit.gameObject.name == "Button_4")
                {
                    mPos.y -= BUTTON_SPEED;  
                }
                mBall.transform.position = mPos;
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            mTouchStart = false;
        }
       
    }

    /// <summary>
    /// Loads the level text by number from Resources, splits it on '#' and always drops the last
    /// piece, so the file must end with '#'. For example, "121#345#" gives ["121","345",""] and
    /// hides walls 121 and 345.
    /// </summary>
    private void MakeMaze(int aNo)
    {
        TextAsset data = (TextAsset) Resources.Load("MazeGame/Level_data/Hexa_Level_Data/Hexa_16/" + aNo , typeof(TextAsset));
        string[] wallNames = data.text.Trim().Split('#');
        for (int i = 0; i < wallNames.Length - 1; i++)
        {
            // Hidden, not destroyed: Create has already put the wall in lines, so printing lists it.
            GameObject.Find(wallNames[i].Trim()).SetActive(false);
        }
        // Pads to two digits: 7 shows as "07", while 100 shows as "100".
        GameObject.Find("LevelText").GetComponent<Text>().text = aNo.ToString("00");
    }

    /// <summary>
    /// Renames duplicated cells "C_1 (i)" to "C_i" and their six children to i followed by 1 to 6,
    /// so cell 12 gets "121" to "126". Because the last digit is the wall index, no two names
    /// collide.
    /// </summary>
    void GenerateGrid()
    {
        for (int i = 1; i <= 256; i++)
        {          
            GameObject.Find("C_1 (" + i +")").name = "C_" + i;
            GameObject.Find("C_" + i).transform.GetChild(0).name = "" + i + "1";
            GameObject.Find("C_" + i).transform.GetChild(1).name = "" + i + "2";
            GameObject.Find("C_" + i).transform.GetChild(2).name = "" + i + "3";
            GameObject.Find("C_" + i).transform.GetChild(3).name = "" + i + "4";
            GameObject.Find("C_" + i).transform.GetChild(4).name = "" + i + "5";
            GameObject.Find("C_" + i).transform.GetChild(5).name = "" + i + "6";
        }
    }
    public void ButtonClicked(int aButtonId)
    {
        string data = string.Empty;
        // Id 1 prints hidden walls, 2 undoes, 3 and 4 step the level within 0 to 100, and 5
        // rebuilds the current level. Other ids do nothing.
        if(aButtonId == 1)
        {
            for(int i = 0; i < lines.Length; i++)
            {
                if(lines[i].activeSelf == false)
                {
                    // Puts '#' after every name, which is the format MakeMaze expects.
                    data += lines[i].name + "#";
                }
            }
            Debug.Log(data);
        }
        else if(aButtonId == 2)
        {
           if(mUndoObj.Count > 0)
            {
                ((GameObject)mUndoObj[mUndoObj.Count - 1]).SetActive(true);
                mUndoObj.RemoveAt(mUndoObj.Count - 1);
            }
        }
        else if(aButtonId == 3)
        {
            mNo++;
            // At the limit, 100 becomes 101 and is set back to 100 without a rebuild. Step 4 does
            // the same at 0.
            if(mNo > 100)
            {
                mNo = 100;
                return;
            }
            StartCoroutine(Create(mNo));
        }
        else if(aButtonId == 4)
        {
           mNo--;
            if (mNo < 0)
            {
                mNo = 0;
                return;
            }
            StartCoroutine(Create(mNo));
        }
        else if(aButtonId == 5)
        {
            StartCoroutine(Create(mNo));
        }
    }

    private IEnumerator Create(int aNo)
    {
        // Destroy only takes effect at the end of the frame, so the wait stops GameObject.Find
        // from returning the old grid's walls, which share their names with the new ones.
        Destroy(GameObject.Find("HexaGrid_16"));        
        yield return new WaitForSeconds(.1f);
        // Renaming drops the "(Clone)" suffix so that the next Create can find and destroy this
        // grid.
        Instantiate((GameObject)Resources.Load("MazeGame/prefebs/HexaGrid_16"), GameObject.Find("GamePlayCanvas").transform).name = "HexaGrid_16";
        yield return new WaitForSeconds(.1f);
        int aIndex = 0;
        // 256 cells times six walls fills all 1536 slots of lines.
        for (int i = 1; i <= 256; i++)
        {
            lines[aIndex++] = GameObject.Find("" + i + "1");
            lines[aIndex++] = GameObject.Find("" + i + "2");
            lines[aIndex++] = GameObject.Find("" + i + "3");
            lines[aIndex++] = GameObject.Find("" + i + "4");
            lines[aIndex++] = GameObject.Find("" + i + "5");
            lines[aIndex++] = GameObject.Find("" + i + "6");
        }
        MakeMaze(aNo);
        Debug.Log("Ready!");
        // The stacked walls belonged to the destroyed grid, so undo starts empty.
        mUndoObj.Clear();
    }
}
