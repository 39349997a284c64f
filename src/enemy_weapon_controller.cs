/*
 * Fires a vehicle weapon at the player's position captured in Start, once the player comes within
 * min_distance of the vehicle's root object, or once start_firing is received. Each shot waits out
 * fire_rate through next_fire_time. A weapon with has_rocket picks bullets or rockets at random
 * and picks again after 50 bullets or one rocket, through can_fire_change.
 */
using UnityEngine; 
 
public class enemy_weapon_controller : MonoBehaviour { 
 
            private Transform player; 
 
            private Vector3 player_pos; 
 
            private int counter; 
 
            /// <summary>
            /// Seconds between shots. For rocket weapons it is swapped between the inspector value
            /// and 3 seconds as the mode changes.
            /// </summary>
            public float fire_rate = 0.04f; 
 
            public float min_distance; 
 
            private bool can_fire; 
 
            public GameObject bullet_prefab; 
 
            public Transform bullet_pos; 
 
            /// <summary>
            /// Time of the last shot. The next one needs Time.time to pass this plus fire_rate.
            /// </summary>
            private float next_fire_time; 
 
            public bool has_rocket; 
 
            public GameObject rocket_prefab; 
 
            /// <summary>
            /// Keeps the inspector fire_rate so bullet mode can restore it after rocket mode.
            /// </summary>
            private float simple_fire_rate = 0f; 
 
            private float rocket_fire_rate; 
 
            private bool fire_rocket_on; 
 
            /// <summary>
            /// Shots since the last mode choice.
            /// </summary>
            private int number_of_fire; 
 
            private InGameGUI gui_script; 
 
            void Start() { 
 
                            player = GameObject.FindGameObjectWithTag("Player").transform; 
 
                            player_pos = player.position; 
           if (has_rocket) {
                simple_fire_rate = fire_rate;
                rocket_fire_rate = 3f;
                // The integer Random.Range(0, 2) yields 0 or 1, an even chance of starting in
                // bullet or rocket mode.
                switch (Random.Range(0, 2)) {
                    case 0:
                        fire_rocket_on = false;
                        fire_rate = simple_fire_rate;
                        break;
                    case 1:
                        fire_rocket_on = true;
                        fire_rate = rocket_fire_rate;
                        break;
                    default:
                        break;
                }
                            } 
           gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        } 
 
 
        void Update() {
            if (gui_script.Mode != 0)
                return;
            // Turns toward the fixed player snapshot, not the live position.
            transform.LookAt(player_pos); 
 
                            if (!can_fire) { 
 
                                            counter++; 
 
                                            if (counter >= 5) { 
 
                                                            counter = 0; 
                                                            // Checked every fifth frame against the root
                                                            // object's position. Once can_fire is set, it stays
                                                            // set.
                                                            float dist = Vector3.Distance(player.position, transform.root.position);
                                                            if (dist < min_distance) { 
 
                                                                            can_fire = true; 
 
                                                            } 
 
                                            } 
 
                   } 
 
                            else { 
 
                                            shoot(); 
 
            } 
 
            } 
 
            public void shoot() { 
 
                            if (!has_rocket) { 
 
                                            // Example: with fire_rate 0.04, a shot leaves when
                                            // more than 0.04 seconds have passed since the last
                                            // one.
                                            if (Time.time > next_fire_time + fire_rate) { 
 
                                                            next_fire_time = Time.time; 
 
                                                            GameObject g = Instantiate(bullet_prefab, bullet_pos.position, Quaternion.identity) as GameObject; 
 
                                                            enemy_bullet_mover b = g.GetComponent<enemy_bullet_mover>(); 
 
                                                            // Targets are offset 0 to 3 units on x and y from
                                                            // the snapshot.
                                                            b.target = new Vector3(player_pos.x + Random.Range(0, 4), player_pos.y + Random.Range(0, 4), player_pos.z); 
 
                                            } 
 
                            } 

            else if (!fire_rocket_on) { 
 
                            if (Time.time > next_fire_time + fire_rate) { 
 
                                            next_fire_time = Time.time; 
 
                                            GameObject g = Instantiate(bullet_prefab, bullet_pos.position, Quaternion.identity) as GameObject; 
 
                                            enemy_bullet_mover b = g.GetComponent<enemy_bullet_mover>(); 
 
                                            b.target = new Vector3(player_pos.x + Random.Range(0, 4), player_pos.y + Random.Range(0, 4), player_pos.z); 
                                            number_of_fire++;
                                            // After 50 bullets the mode is chosen again.
                                            can_fire_change(50);
                            } 
 
            } 
 
                            else { 

                            if (Time.time > next_fire_time + fire_rate) { 
 
                                            next_fire_time = Time.time; 

                                            GameObject g = Instantiate(rocket_prefab, bullet_pos.position, Quaternion.identity) as GameObject; 

                                           enemy_bullet_mover b = g.GetComponent<enemy_bullet_mover>(); 
 
                                            b.target = new Vector3(player_pos.x + Random.Range(0, 4), player_pos.y + Random.Range(0, 4), player_pos.z); 
 
                                            // The rocket model is turned toward its target.
                                            g.transform.LookAt(b.target); 
                                            number_of_fire++;
                            // After every rocket the mode is chosen again.
                            can_fire_change(1);
                            } 
 
                            } } 
 
            /// <summary>
            /// Lets heli_controller enable firing directly, without the distance check.
            /// </summary>
            public void start_firing() { 
 
                            can_fire = true;
       
            } 
 
        /// <summary>
        /// Once max shots have been reached, the counter resets and a coin flip chooses the mode,
        /// which may be the same mode again.
        /// </summary>
        public void can_fire_change(int max) {
            if (number_of_fire >= max) { 
                number_of_fire = 0;
                switch (Random.Range(0, 2)) {
                    case 0:
                        fire_rocket_on = false;
                        fire_rate = simple_fire_rate;
                        break;
                    case 1:
                        fire_rocket_on = true;
                        fire_rate = rocket_fire_rate;
                        break;
                    default:
                        break;
                }
            } 
        }

} //class
