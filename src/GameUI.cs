/*
 * Exposes a UI Text field for gold; Start and Update do nothing yet.
 */
using UnityEngine;
using UnityEngine.UI;

    public class GameUI : MonoBehaviour
    {
        
		public UnityEngine.UI.Text txtGold;
		
		void Start()
        {
            
        }
        
        void Update()
        {
         
        }
    }
