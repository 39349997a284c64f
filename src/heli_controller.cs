/*
 * Flies a helicopter toward a destination from the heli_dest_pos list, turning gradually while
 * moving forward. Once within 20 units it stops and turns toward the player until nearly facing
 * it, then points straight at the player and tells its weapon to start_firing. damage counts down
 * health and, past zero, destroys the helicopter with an effect. explode destroys it at once. Both
 * count GameManager.heli_destroyed only once.
 */
using UnityEngine; 
 
public class heli_controller : MonoBehaviour { 
 
            public GameObject weapon; 
 
            private Transform player; 
 
            private bool flying; 
 
            private int counter; 
 
            private bool need_rotation; 
 
            private bool is_destroyed; 
 
            private int total_health; 
 
            private Transform destination;

            public GameObject air_strike_explosion;

           private int my_pos_id=-1;
 
            void Start() { 
 
                            player = GameObject.FindGameObjectWithTag("Player").transform; 
                            class_of_trans script = GameObject.FindGameObjectWithTag("heli_dest_pos").GetComponent<class_of_trans>(); 
 
                            int rand;
            // Uses the slot sent by the spawner when it is valid, and a random destination
            // otherwise.
            if (my_pos_id == -1 || my_pos_id >= script.trasn.Length) {
                rand = Random.Range(0, script.trasn.Length);
            }
            else {
                rand = my_pos_id;
            }
            
               destination = script.trasn[rand]; 
 
                            flying = true; 
 
                            total_health = 100; 
 
            } 
 
            void Update() { 
 
                            if (flying) { 
 
                                            Quaternion temp = Quaternion.LookRotation(destination.position - transform.position); 
 
                                            // Each frame turns 3% of the way to the destination
                                            // and moves 8 units per second along the current
                                            // facing, so the path curves in.
                                            transform.rotation = Quaternion.Slerp(transform.rotation, temp, 0.03f); 
                                            transform.Translate(Vector3.forward * 8f * Time.deltaTime); 
                                            need_rotation = true; 
 
                                   } 
 
                            else { 
 
                                            if (need_rotation) { 
 
                                                            Quaternion temp = Quaternion.LookRotation(player.position - transform.position); 
                                                            // Hovering in place, the helicopter turns 6% per
                                                            // frame toward the player.
                                                            transform.rotation = Quaternion.Slerp(transform.rotation, temp, 0.06f); 
 
                                                            Vector3 dir_to_player = (player.position - transform.position).normalized;


                                                            float dot_to_player = Vector3.Dot(dir_to_player, transform.forward); 
 
                                                            // A dot product above 0.95 means within about 18
                                                            // degrees. It then snaps to the player and starts
                                                            // the weapon, only once, because need_rotation is
                                                            // cleared.
                                                            if (dot_to_player > 0.95f) { 
                                                                            transform.LookAt(player.position); 
                                                                            need_rotation = false; 
 
                                                                            if (weapon != null) {
 
                                                                                            weapon.SendMessage("start_firing"); 
 
                                                                            } 
 
                                                            } 
 
                                            } 
 
                                            // Once stopped, the distance check below no longer
                                            // runs.
                                            return; 
 
                            } 
 
                            counter++; 
 
                            if (counter >= 7) { 
 
                                            float dist = Vector3.Distance(transform.position, destination.position); 
 
                                            // Within 20 units of the destination, flight ends.
                                            if (dist < 20f) { 
 
                                                            flying = false; 
 
                                            } 
 
                            } 
 
            } 
 
            /// <summary>
            /// Instant destruction with no explosion effect. is_destroyed keeps the counter from
            /// rising twice.
            /// </summary>
            public void explode() { 
 
                            if (!is_destroyed) { 
 
                                            is_destroyed = true; 
 
                                            GameManager.heli_destroyed++; 
 
                                            Destroy(gameObject); 
 
                            } 
 
            } 
            public void damage(int damage_amount) { 
 
                            if (is_destroyed) {

                                   return;
                            } 
 
                            total_health -= damage_amount; 
                            // Health must go below zero. From 100, a hit of exactly 100 leaves it
                            // at 0 and flying, while hits of 60 then 60 destroy it.
                            if (total_health < 0 && !is_destroyed) { 
 
                                            is_destroyed = true; 
 
                                            GameManager.heli_destroyed++;
                
                                            if (air_strike_explosion != null) { 
 
                                                            Instantiate(air_strike_explosion, transform.position, Quaternion.identity); 
 
                                            } 
 
                                            Destroy(gameObject); 
 
                            } 
 
            } 

        /// <summary>
        /// Receives the spawn index from make_heli before Start uses it.
        /// </summary>
        public void my_spawn_id(int id) {
            my_pos_id = id;
        }

} //class
