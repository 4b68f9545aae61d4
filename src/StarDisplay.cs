/*
 * Shows filled or empty stars for one item's star count. Which item is chosen by the active scene
 * name: the scroll position, the scroll position offset by one block, or the selected game item.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;

public class StarDisplay : MonoBehaviour
{
    public List<GameObject> stars;
    private int maxStars = GameData.MAX_STARS;

    private int displayItem;

    public ScrollSnap scrollSnap;
    // Start is called before the first frame update
    void Start()
    {
        for(int i=0; i<maxStars; i++){
            // Appends the first maxStars children to the list; entries already in the list stay
            // ahead of them.
            stars.Add(this.transform.GetChild(i).gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        for(int i=0; i<maxStars; i++){
            if(SceneManager.GetActiveScene().name == "ItemSelect_0"){
                displayItem = scrollSnap.displayItem;
            }else if(SceneManager.GetActiveScene().name == "ItemSelect_1"){
                displayItem = scrollSnap.displayItem + GameData.ITEMS_PER_LEVEL;
            }else if(SceneManager.GetActiveScene().name == "Game"){
                displayItem = GameData.selectedItem;
            }
            
            // With stars = 2, stars 0 and 1 show child 1 and the rest show child 0. Other scene
            // names keep the previous displayItem, initially 0.
            if(i < GameData.items[displayItem].stars){
                stars[i].transform.GetChild(0).gameObject.SetActive(false);
                stars[i].transform.GetChild(1).gameObject.SetActive(true);
            }else{
                stars[i].transform.GetChild(0).gameObject.SetActive(true);
                stars[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
