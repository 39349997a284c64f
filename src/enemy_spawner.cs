/*
 * Spawns enemy waves for the current level. Awake sets the level's rocket allowance from the heli
 * and humvee tables plus any saved missiles. Start reads the spawn-point lists from tagged scene
 * objects. Update waits until two or fewer enemy_soldier objects remain, then creates one soldier
 * per frame, stepping round the start positions, until the wave's count runs out. After the last
 * wave it creates any vehicles still owed and raises GameManager.waves_completed. make_humvee and
 * make_heli each step round their own spawn list, and invoke_humvees and invoke_heli schedule
 * vehicles on timers.
 */
using UnityEngine; 
 
public class enemy_spawner : MonoBehaviour { 
 
            /// <summary>
            /// The level's heli count plus humvee count plus one, then plus saved missiles. For
            /// example, 2 helis, 1 humvee and 5 saved give 4 + 5 = 9.
            /// </summary>
            public static int max_rockets; 
 
            /// <summary>
            /// These arrays are indexed by level number. Level 0 is treated as level 1.
            /// </summary>
            public int[] number_of_waves; 
 
            public GameObject enemy_soldier_prefab; 
 
            private array_start_pos start_positions_script; 
 
            private int counter; 
 
            private bool can_gen_enemies; 
 
            /// <summary>
            /// Soldiers still to be created in the current wave.
            /// </summary>
            private int number_to_generate; 
 
            /// <summary>
            /// Next start-position index. It is also sent to each soldier as its destination slot.
            /// </summary>
            private int start_rand; 
 
            private int max_start_pos; 
 
            [HideInInspector] 
 
            public bool waves_completed; 
 
            private int current_wave; 
 
            private int max_waves; 
 
            private int level_no; 
 
            /// <summary>
            /// A new wave begins once this many or fewer soldiers remain.
            /// </summary>
            private int min_enemies = 2; 
 
            public GameObject humvee_prefab; 
 
            public int[] number_of_humvees; 
 
            private class_of_trans humvee_start_pos; 
 
            private int max_humvee_start_pos; 
 
            private int humvee_rand_pos; 
 
            private int humvee_generated; 
 
            public int[] number_of_helis; 
 
            private class_of_trans heli_start_pos; 
            private int max_heli_start_pos; 
 
            private int ran_heli_start_pos; 
 
            private int heli_generated; 
 
            public GameObject heli_prefab; 
 
            public int[] max_number_of_waves; 
 
            /// <summary>
            /// Exclusive upper bound of the wave size, since the integer Random.Range(6,
            /// max_of_wave) is used.
            /// </summary>
            private int max_of_wave; 
 
            private InGameGUI gui_script;
       
            public GameObject para_trooper_prefab;
 
            private class_of_trans para_trooper_start_pos;


            private void Awake() {
            level_no = GameManager.level_no;
            // Level 0 is mapped to 1, so every level lookup below starts at index 1.
            if (level_no == 0) {
                level_no = 1;
            }
            // Example: if level 3 has 2 helis and 1 humvee, the allowance is 4. A level outside
            // either table falls back to 3.
            if (level_no < number_of_helis.Length && level_no < number_of_humvees.Length)
                max_rockets = number_of_helis[level_no] + number_of_humvees[level_no] + 1;
            else {
                max_rockets = 3;
                Debug.Log("problem is with the level number and array in enemy_spawner");
            }

            if (!PlayerPrefs.HasKey("saved_missiles")) {
                // Creates the saved-missile key at 0 so the read below finds a stored value.
                PlayerPrefs.SetInt("saved_missiles", 0);
            }
            if (GameObject.FindGameObjectWithTag("ingamegui") != null) {
                gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
                // The GUI receives the allowance before saved missiles are added.
                gui_script.total_level_rockets = max_rockets;
            }
            else {
                Debug.Log("enemy spawner::: issue in finding ingamegui script");
            }
            int save_missiles = PlayerPrefs.GetInt("saved_missiles", 0);
            max_rockets = save_missiles + max_rockets;
        }

        void Start() {
            waves_completed = false;
            can_gen_enemies = false;
            // Requires objects tagged env, humvee_spawn_pos and heli_spawn_pos with their
            // components.
            start_positions_script = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>();
            max_start_pos = start_positions_script.array_enemy_pos.Length; 
            max_waves = number_of_waves[level_no];
            current_wave = 0;
            humvee_start_pos = GameObject.FindGameObjectWithTag("humvee_spawn_pos").GetComponent<class_of_trans>(); 
            max_humvee_start_pos = humvee_start_pos.trasn.Length; 
            // Vehicles start at a random spawn point and then take the following points in turn.
            humvee_rand_pos = Random.Range(0, max_humvee_start_pos); 
            heli_start_pos = GameObject.FindGameObjectWithTag("heli_spawn_pos").GetComponent<class_of_trans>(); 
            max_heli_start_pos = heli_start_pos.trasn.Length; 
            ran_heli_start_pos = Random.Range(0, max_heli_start_pos);
            if (level_no < max_number_of_waves.Length && level_no > 0) {
                max_of_wave = max_number_of_waves[level_no];
            }
            else {
                // An undefined level uses a random bound of 10 to 14.
                max_of_wave = Random.Range(10, 15);
                Debug.Log("maximum number of waves is not defined in aray");
            }
           // The para-trooper start list is optional, but a trooper spawn below indexes it.
           if(GameObject.FindGameObjectWithTag("para_trooper_start"))
           para_trooper_start_pos = GameObject.FindGameObjectWithTag("para_trooper_start").GetComponent<class_of_trans>();
        } 
 
 
        void Update() {
 
                            // Once all waves are done, the global flag is raised and spawning
                            // stops.
                            if (current_wave >= max_waves) {
                if (!waves_completed)
                    GameManager.waves_completed = true;
                waves_completed = true;
                return;
                            }
            if (!can_gen_enemies) {
 
                            counter++; 
 
                            if (counter >= 5) {
 
                                            GameObject[] _enemies = GameObject.FindGameObjectsWithTag("enemy_soldier");
 
                                            // With two or fewer soldiers left, a wave is sized and
                                            // started from a random start point.
                                            if (_enemies.Length <= min_enemies) { 
 
                                                            // Example: with max_of_wave 12, a wave has 6 to 11
                                                            // soldiers.
                                                            number_to_generate = Random.Range(6, max_of_wave); 
 
                                                            start_rand = Random.Range(0, max_start_pos); 
 
                                                            can_gen_enemies = true; 
 
                                            } 
 
                            } 
 
            } 
 
            else { 
 
                            if (number_to_generate > 0) {
                                bool spawn_para_trooper = false;
                                // From level 12 on, each soldier has a 1-in-5 chance
                                // (Random.Range(1, 6) gives 1 to 5) of being a para trooper.
                                if (level_no >= 12 ) {
                                    if(para_trooper_prefab != null && Random.Range(1,6) == 3)
                                    spawn_para_trooper = true;
                                }
 
                                GameObject g;
                                // if para trooper
                                if (!spawn_para_trooper) {
                                    g = (GameObject)Instantiate(enemy_soldier_prefab, start_positions_script.array_enemy_pos[start_rand].position, Quaternion.identity);
                                }
                                else {
                                    // A trooper uses the same start_rand index into its own list,
                                    // so that list needs at least as many entries as the enemy
                                    // start list.
                                    g = (GameObject)Instantiate(para_trooper_prefab, para_trooper_start_pos.trasn[start_rand].position, para_trooper_start_pos.trasn[start_rand].rotation);
                                }


                                // The soldier's slot id is set here. enemy_controller picks a
                                // random slot if this index is past its destination list.
                                g.SendMessage("my_spawn_id", start_rand); 
 
                                start_rand++; 
 
                                number_to_generate--; 
 
                                // Wraps the index. With 4 points, the order runs 2, 3, 0, 1 and so
                                // on.
                                if (start_rand >= max_start_pos) { 
 
                                                start_rand = 0; 
 
                                } 
 
                            } 
 
                            else { 
 
                                            can_gen_enemies = false; 
 
                                            //increment current wave , make enemies and weapons 
 
                                            current_wave++; 
 
                                            // Each completed wave adds at most one heli and one
                                            // humvee. A level past a table's end has none of them.
                                            if (level_no < number_of_helis.Length && heli_generated < number_of_helis[level_no]) { 
 
                                                            make_heli(); 
 
                                                            heli_generated += 1; 
 
                                            } 
 
                                            if (level_no < number_of_humvees.Length && humvee_generated < number_of_humvees[level_no]) { 
 
                                                            make_humvee(); 
 
                                                            humvee_generated += 1; 
 
                                            } 
 
                                            // On the last wave, every heli and humvee still owed
                                            // to the level is created at once.
                                            if (current_wave >= max_waves) { 
                                GameManager.waves_completed = true;
                                while (level_no < number_of_humvees.Length && humvee_generated < number_of_humvees[level_no]) {
 
                                                                            make_humvee(); 
 
                                                                            humvee_generated += 1; 
 
                                                            } 
 
                                                            while (level_no < number_of_helis.Length && heli_generated < number_of_helis[level_no]) { 
 
                                                            make_heli(); 
 
                                                            heli_generated += 1; 
 
                                            } 
 
                                            } 
 
                            } 
 
            } 
 
            } 
 
            /// <summary>
            /// Creates one humvee at the current spawn point and advances the index, wrapping to 0.
            /// Nothing happens without a prefab.
            /// </summary>
            public void make_humvee() { 
 
                            if (humvee_prefab != null) { 
 
                                            GameObject _humvee = (GameObject)Instantiate(humvee_prefab, humvee_start_pos.trasn[humvee_rand_pos].position, Quaternion.identity); 
 
                                            // Passes the spawn index to the humvee through
                                            // SendMessage.
                                            _humvee.SendMessage("set_spawn_id", humvee_rand_pos); 
 
                                            humvee_rand_pos++; 
 
                                            if (humvee_rand_pos >= max_humvee_start_pos) { 
 
                                                            humvee_rand_pos = 0; 
 
                                            } 
 
                            } 
 
            } 
 
            /// <summary>
            /// Same rotation as make_humvee, using the heli spawn list. heli_controller receives
            /// the index through my_spawn_id.
            /// </summary>
            public void make_heli() { 
 
                            if (heli_prefab !=  null) { 
 
                                            GameObject _heli = Instantiate(heli_prefab, heli_start_pos.trasn[ran_heli_start_pos].position, Quaternion.identity) as GameObject; 
 
                                            _heli.SendMessage("my_spawn_id", ran_heli_start_pos); 
 
                                            ran_heli_start_pos++; 
 
                                            if (ran_heli_start_pos >= max_heli_start_pos) { 
 
                                                            ran_heli_start_pos = 0; 
 
                                            } 
 
                            } 
 
            } 
 
            public void invoke_humvees() { 
 
                            // Each call restarts at a random spawn point. It then schedules humvee
                            // i at i * 10 seconds: 10, 20, 30 and so on.
                            humvee_rand_pos = Random.Range(0, max_humvee_start_pos); 
 
                            if (level_no < number_of_humvees.Length && number_of_humvees[level_no] > 0) { 
 
                                            for (int i = 1; i <= number_of_humvees[level_no]; i++) {
 
                                                            Invoke("make_humvee", i * 10); 
 
                                            } 
 
                            } 
 
            } 
 
            public void invoke_heli() { 
            
            // The level bound sits in the loop condition, so an out-of-table level schedules none.
            // Helis are spaced 12 seconds apart.
            for (int i = 1; level_no < number_of_helis.Length && i <= number_of_helis[level_no]; i++) {
       
                                                            Invoke("make_heli", i * 12); 
       
                                            } 
       
 
            } 
 
} //class
