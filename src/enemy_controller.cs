/*
 * Drives one enemy soldier. Start picks a destination slot from the dest_positions list. A ground
 * soldier walks there with its NavMeshAgent, and a para trooper is moved down to it directly with
 * the agent off. Once there, the soldier fires at the player position captured in Start. Fire
 * reschedules itself with Invoke and counts burst_shots; after each burst the soldier hides,
 * pauses or relocates, according to the Hide, Run or Stay flag that Start derives from the slot.
 * OnTriggerEnter, damage, explode and die_with_air_strike each subtract health and run the same
 * death steps, guarded by is_soldier_dead. Movement and firing only advance while gui_script.Mode
 * is 0.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI; 
using UnityEngine.Advertisements; 
 
public class enemy_controller : MonoBehaviour { 
 
            /// <summary>
            /// Index into dest_script.dest_pos. The value -1 means unset, and Start replaces it, or
            /// any out-of-range value, with a random slot. The spawner fills it through
            /// my_spawn_id, sent right after Instantiate and so before Start reads it.
            /// </summary>
            [HideInInspector] 
 
            public int my_pos_id = -1; 
 
            private GameObject player; 
 
            /// <summary>
            /// Snapshot of the player's position taken once in Start. Facing and every bullet
            /// target use this fixed point, not the player's live position.
            /// </summary>
            private Vector3 player_pos; 
 
            public Animator anim; 
 
            private dest_positions dest_script; 
 
            public GameObject bullet_prefab; 
 
            public Transform bullet_fire_pos; 
 
            private NavMeshAgent agent; 
 
            /// <summary>
            /// True while the soldier is heading to target_point. Update clears it once the soldier
            /// is within 2 units, which hands control to the firing branch.
            /// </summary>
            private bool is_running; 
 
            private string current_animation; 
 
            /// <summary>
            /// Stops Update and the Fire loop. It is set in the same death steps as
            /// is_soldier_dead, which instead keeps a second hit from counting the kill again.
            /// </summary>
            private bool is_dead; 
 
            private Vector3 target_point; 
 
            /// <summary>
            /// Hits of 20 kill in five (100, 80, 60, 40, 20, 0), and one explode hit of 100 kills
            /// at once.
            /// </summary>
            private int health_value = 100; 
 
            public GameObject blood_prefab; 
 
            public Transform blood_ins_pos; 
 
            private bool is_soldier_dead; 
 
            /// <summary>
            /// Running total of shots. Every fifth one is aimed straight at player_pos.
            /// </summary>
            private int bullet_count; 
 
            private InGameGUI gui_script; 
 
            public GameObject air_strike_explosion; 
 
            public bool is_para_trooper; 
 
            public GameObject parashoot; 
 
            /// <summary>
            /// Shots in the current burst. Fire ends the burst once this passes a random 3 or 4,
            /// and StopFire, StopFireHide and StopFireRun reset it.
            /// </summary>
            private int burst_shots; 
 
            /// <summary>
            /// FirstTimeFire lets Update start the Fire loop only once. Start sets exactly one of
            /// Run, Hide and Stay from the slot number.
            /// </summary>
            private bool FirstTimeFire = true, Run = false, Hide = false,Stay=false;
        /// <summary>
        /// TargetReached flips on every StopFireRun: true sends the next relocation to a hide
        /// point, false sends it back to the slot. TimetoRun stays set while a relocation is under
        /// way.
        /// </summary>
        private bool TargetReached = true;private bool TimetoRun = false;

        /// <summary>
        /// Target is a copy of my_pos_id taken at the end of Start. counter throttles the arrival
        /// check to every fifth frame.
        /// </summary>
        private int Target, counter;

            public AudioClip Fire_Sound;

            /// <summary>
            /// For Run slots, Start overwrites both hide points with the scene objects named
            /// Target1 and Target2.
            /// </summary>
            public Transform HidePos1;

            public Transform HidePos2;
 
        void Start() { 
 
                   
                            // A Player-tagged object must exist. Its position is read only here.
                            player = GameObject.FindGameObjectWithTag("Player"); 
 
                            player_pos = player.transform.position; 
 
                            anim = gameObject.GetComponent<Animator>();    
                            
                            agent = GetComponent<NavMeshAgent>(); 
 
                            // Requires an object tagged dest_pos carrying dest_positions.
                            dest_script = GameObject.FindGameObjectWithTag("dest_pos").GetComponent<dest_positions>(); 
 
                            // The integer Random.Range excludes its maximum. With 8 slots, an id
                            // of -1 or 8 becomes a random slot from 0 to 7.
                            if(my_pos_id==-1 || my_pos_id>=dest_script.dest_pos.Length ){ 
 
                                            my_pos_id = Random.Range(0, dest_script.dest_pos.Length); 
                                            } 
 
                            if(!is_para_trooper){ 
 
                                           // A ground soldier paths to its slot at a random speed
                                           // between 10 and 12.
                                           agent.SetDestination(dest_script.dest_pos[my_pos_id].position); 
 
                                            agent.speed = Random.Range(10f, 12f);
                            is_running = true;
                                            target_point = dest_script.dest_pos[my_pos_id].position;
                                    } 
 
                            else if(is_para_trooper){ // for parashoot trooper 
 
                                            // A para trooper keeps the agent disabled while
                                            // floating, because Update moves its transform
                                            // directly toward the slot.
                                            target_point = dest_script.dest_pos[my_pos_id].position; 
                                            is_running=true; 
                                            anim.SetBool("canStandFire", true);
                            anim.SetBool("RunAgain", false);
                                            agent.enabled = false;
                                    } 
 
                            gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
            // The slot decides what follows each burst: slots 0, 4 and 7 crouch behind cover,
            // slots 1 and 6 shuttle between their slot and a hide point, and every other slot
            // pauses in place.
            Target = my_pos_id;
            if (Target == 0 || Target == 7 || Target == 4) {
                Hide = true;
            }
            else if (Target == 1 || Target == 6) {
                Run = true;
                HidePos1 = GameObject.Find("Target1").transform;
                HidePos2 = GameObject.Find("Target2").transform;
            }
            else {
                Stay = true;
            }
                    } 
 
        void Update() {
            // A dead soldier and any non-zero Mode freeze this logic. Pending Fire calls still
            // keep rescheduling themselves.
            if (is_dead) {
                return;
            }
            if (gui_script.Mode != 0)
                return;
            if (is_running) { 
 
                            if (is_para_trooper) { // if para trooper is floating
 
                                            // The trooper glides at 10 units per second along a
                                            // straight line to the slot, so the descent is
                                            // included in the same move.
                                            transform.position = Vector3.MoveTowards(transform.position, target_point, 10f * Time.deltaTime); // movement to the ground level 
 
                                   } 
 
                            counter++;
 
                            // Distance is checked only every fifth frame. Arrival means within 2
                            // units of target_point.
                            if (counter >= 5) {
 
                                            counter = 0; 
                                            float dist = Vector3.Distance(target_point, transform.position);
 
                                            if (dist <= 2f && !is_para_trooper) { 
 
                                                            // A ground soldier stops pathing and switches to
                                                            // standing fire.
                                                            is_running = false; 
                                                            anim.SetBool("canStandFire", true);
                                                            agent.ResetPath();
                                            } 
 
                                            else if (dist <= 2f && is_para_trooper) { 
 
                                                            is_running = false;
                                                            anim.SetBool("canStandFire", true);
                                                            // The trooper is snapped to ground height, the
                                                            // parachute is hidden, and the agent is turned back
                                                            // on so the later Stop, Resume and SetDestination
                                                            // calls have an active agent.
                                                            transform.position = new Vector3(transform.position.x, 0.09f, transform.position.z);
                                                            parashoot.SetActive(false);
                                                            agent.enabled = true;
                                                            agent.ResetPath();
                                            }

                                   } 
 
                   } 
 
            else {
                if (anim.GetBool("canStandFire")) { 
 
                                            // Keeps the soldier turned toward the captured player
                                            // position while firing.
                                            transform.LookAt(player_pos); 
 
                                   } 
                else if (TimetoRun) {
                                                             
                                             //    code for change posiion ---start
                    
                    if(Target==1){ 
                            
                            // Slot 1 heads for HidePos1 while TargetReached is true and back to
                            // its slot otherwise. The destination is re-set every frame of the
                            // move.
                            if(TargetReached){
                             
                            transform.LookAt(HidePos1.position);

                            agent.SetDestination(HidePos1.position);
                                        } 
                                          else{                                   
                            transform.LookAt(dest_script.dest_pos[my_pos_id].position);
                              agent.SetDestination(dest_script.dest_pos[my_pos_id].position);
                                          }
                            } 
                                   
                    else if(Target == 6){ 
                                     // Slot 6 follows the same pattern using HidePos2.
                                     if(TargetReached){
                             transform.LookAt(HidePos2.position);
                             agent.SetDestination(HidePos2.position);
                                 } 
                                 else{
                                 
                             transform.LookAt(dest_script.dest_pos[my_pos_id].position);
                              agent.SetDestination(dest_script.dest_pos[my_pos_id].position);
                                 }
                                        } 
                     //    code for change posiion ---end
                                            // Shifting position for Enemy

                        
                        if(TargetReached){
                        // Arrival within 2 units ends the move. StopFireRun flips TargetReached
                        // and restarts firing, so the next relocation goes the other way: slot to
                        // HidePos1, then HidePos1 to slot.
                        if (Target == 1 && Vector3.Distance(gameObject.transform.position, HidePos1.position) < 2f)
                                                {
                                                StopFireRun();

                                                TimetoRun = false;

                                                }

                    if (Target == 6 && Vector3.Distance(gameObject.transform.position, HidePos2.position) < 2f)
                                                {

                                                StopFireRun();
                        

                                                TimetoRun = false;

                                                }

                                                            }
                    else {
                    // The return leg ends at the soldier's own slot.
                    if (Vector3.Distance(gameObject.transform.position, dest_script.dest_pos[my_pos_id].position) < 2f)
                                                {
                                                StopFireRun();

                                                TimetoRun = false;

                                                }
                        }
                                            } 
                                            // On the first frame after arrival, this starts the
                                            // self-rescheduling Fire loop. Later shots come only
                                            // from Invoke and the coroutines.
                                            if (FirstTimeFire) {

                                                Fire();
                                                anim.SetBool("canStandFire", true);
                                                FirstTimeFire = false;
                                            }
                                   } 
                       } 

        void Fire() { 
            // Returning here without a new Invoke ends the loop for good once the soldier is dead.
            if (is_dead) {
                return;
            }
            // Out of play the loop only waits, so firing goes on once play resumes.
            if (gui_script.Mode != 0) {
                Invoke("Fire", Random.Range(.3f,.5f));
                return;
            }
            // The integer Random.Range(3, 5) yields 3 or 4, so a burst ends after 4 or 5 shots.
            // Every branch below returns without rescheduling, which leaves the restart to its
            // coroutine or to StopFireRun.
            if (burst_shots > Random.Range(3, 5)) {


                if (Hide)
                {
                    // The soldier crouches, and StopFireHide stands it up and resumes firing.
                    anim.SetBool("canStandFire", false);
                    anim.SetBool("CanHide", true);
                    StartCoroutine(StopFireHide());
                }
                else if (Run) {
                    // Relocation starts 3 or 4 seconds later. In the meantime no shots are fired
                    // and burst_shots keeps its value until StopFireRun resets it.
                    Invoke("ChangePosition", Random.Range(3, 5));

                }
                else {
                    // The soldier stops shooting in place until StopFire resumes the loop.
                    anim.SetBool("canStandFire", false);
                    StartCoroutine(StopFire());
                }

                    return; 
                    }


                // The flag is forced on before the check, so a shot is fired whenever the burst
                // has not ended.
                anim.SetBool("canStandFire", true);
            if (anim.GetBool("canStandFire")) {
                GameObject g = Instantiate(bullet_prefab, bullet_fire_pos.position, Quaternion.identity) as GameObject;
                enemy_bullet_mover b = g.GetComponent<enemy_bullet_mover>();
                // Ordinary shots aim 5 to 9 units right of and 0 to 3 units above the captured
                // position. The shots counted 5, 10, 15 and so on are aimed at it exactly.
                b.target = new Vector3(player_pos.x + Random.Range(5, 10), player_pos.y + Random.Range(0, 4), player_pos.z);
                bullet_count++;
                if (bullet_count % 5 == 0) {
                    b.target = player_pos;
                }
                GetComponent<AudioSource>().PlayOneShot(Fire_Sound);
                burst_shots++;
            }
            // The next shot comes after a random 0.3 to 0.5 seconds.
            Invoke("Fire", Random.Range(.3f,.5f));
        }

        /// <summary>
        /// Flips the animator to running and resumes the agent that StopFireRun stopped. Update
        /// does the moving while TimetoRun is set.
        /// </summary>
        void ChangePosition() {
            agent.Resume();
            anim.SetBool("canStandFire", false);
            anim.SetBool("RunAgain", true);
            TimetoRun = true;

        }

        /// <summary>
        /// Waits 2 or 3 seconds (integer range), then resets the burst, stands the soldier up and
        /// restarts the Fire loop.
        /// </summary>
        IEnumerator StopFireHide() {
            yield return new WaitForSeconds(Random.Range(2, 4));
            burst_shots = 0;
            anim.SetBool("canStandFire", true);
            anim.SetBool("CanHide", false);
            Fire();
        }


        /// <summary>
        /// Waits 3 or 4 seconds before resetting the burst and resuming fire.
        /// </summary>
        IEnumerator StopFire() { 
 
                            yield return new WaitForSeconds(Random.Range(3, 5));
                        burst_shots = 0;
                                            anim.SetBool("canStandFire", true);

                                            Fire(); 
 
                   } 
 
            /// <summary>
            /// Runs when a relocating soldier reaches a hide point or its slot. It halts the agent,
            /// which ChangePosition later resumes, starts a fresh burst and flips the direction of
            /// the next move.
            /// </summary>
            void StopFireRun() { 
 
                            agent.Stop(); 
                burst_shots = 0;
                            anim.SetBool("canStandFire", true);
                            anim.SetBool("RunAgain", false);

                    if(TargetReached)
                    TargetReached=false;
                            else
                                TargetReached = true;

                            Fire(); 
 
                   } 
 
            void OnTriggerEnter(Collider other) { 
 
                            // Only Bullet-tagged colliders hurt the soldier. A bullet carrying a
                            // Damage component subtracts its own amount, and one without it
                            // subtracts 20.
                            if (other.CompareTag("Bullet")) { 
 
                                            Damage _damage = other.gameObject.GetComponent<Damage>(); 
 
                                            if (_damage != null) { 
 
                                                            health_value -= _damage.Damage; 
 
                                                            // A hit above 80 sends explode, with this soldier's
                                                            // position, to every other enemy_soldier. explode
                                                            // then applies damage only to those within 15 units.
                                                            if (_damage.Damage > 80) { 
 
                                                                            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("enemy_soldier"); 
 
                                                                            if (soldiers.Length > 0) { 
 
                                                                                            foreach (GameObject soldier in soldiers) { 
 
                                                                                                            if (soldier != null) { 
 
                                                                                                                            if (soldier != this.gameObject) { 
 

                                                                                                                            soldier.SendMessage("explode", transform.position); 
 
                                                                                                                            } 
 
                                                                                                            } 
 
                                                                                            } 
 
                                                                            } 
 
                                                            } 
 
                                            } 
 
                                            else { 
 
                                                            health_value -= 20; 
 
                                            } 
 
                                            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
 
                                            // Death: is_dead stops Update and Fire, and a floating
                                            // para trooper gets physics so it falls. The collider
                                            // is disabled to end further triggers, the kill is
                                            // counted once, and the object is removed 4 seconds
                                            // later, after the death animation.
                                            if (health_value <= 0 && !is_soldier_dead) { 
 
                                                            is_dead = true; 
 
                                                            if (agent.hasPath) { 
 
                                                                            agent.Stop();
                                                            } 
 
                                                            if (is_para_trooper && is_running) { // for para trooper dieing while floating 
 
                                                                            GetComponent<Rigidbody>().isKinematic = false; 
 
                                                                            GetComponent<Rigidbody>().useGravity = true; 
 
                                                                            parashoot.SetActive(false);
                                                            } 
 
                                                            anim.SetBool("canDie2", true);
 
                                                            BoxCollider _enemycollider = gameObject.GetComponent<BoxCollider>();
 
                                                            _enemycollider.enabled = false;
 
                                                            is_soldier_dead = true; 
 
                                                            GameManager.soldier_killed++; 
 
                                                            Destroy(gameObject, 4F);
                                // Sends "Active" to the bullet object, only on a killing hit.
                                other.gameObject.SendMessage("Active");
                                            } 
 
                            } 
 
            } 


        /// <summary>
        /// Generic 20-point hit with the same death steps. It returns at once if the soldier is
        /// already dead.
        /// </summary>
        public void damage() {
            if (is_soldier_dead)
                return;
            health_value -= 20;
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            if (health_value <= 0) {
                is_dead = true;
                if (agent.hasPath) {
                    agent.Stop();
                }
                if (is_para_trooper && is_running) { // for para trooper dieing while floating
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().useGravity = true;
                    parashoot.SetActive(false);
                }
                anim.SetBool("canDie2", true);
                BoxCollider _enemycollider = gameObject.GetComponent<BoxCollider>();
                _enemycollider.enabled = false;
                is_soldier_dead = true;
                GameManager.soldier_killed++;
                Destroy(gameObject, 4F);
            }
        }

        /// <summary>
        /// Damage from a rocket blast. Only soldiers within 15 units of the point take 100 damage,
        /// enough to kill one at full health. Physics is switched on even when the soldier
        /// survives, and death plays canDie rather than canDie2.
        /// </summary>
        public void explode(Vector3 point) { // death by rockets

            if (is_soldier_dead) return;

            float dist = Vector3.Distance(transform.position, point);
            if (dist <= 15f) {
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().useGravity = true;
                health_value -= 100;
                Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);

                if (health_value <= 0) {
                    is_dead = true;
                    if (agent.hasPath) {
                        agent.Stop();
                    }
                    if (is_para_trooper && is_running) { // for para trooper dieing while floating
                        GetComponent<Rigidbody>().isKinematic = false;
                        GetComponent<Rigidbody>().useGravity = true;
                        parashoot.SetActive(false);
                    }
                    anim.SetBool("canDie", true);
                    BoxCollider _enemycollider = gameObject.GetComponent<BoxCollider>();
                    _enemycollider.enabled = false;
                    GameManager.soldier_killed++;
                    is_soldier_dead = true;
                    Destroy(gameObject, 4F);
                }
            }
        }

        public void die_with_air_strike() {
            if (is_soldier_dead) return;

            // 1000 damage exceeds any health this class starts with, so an air strike kills
            // outright and spawns the explosion effect if one is assigned.
            health_value -= 1000;
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            if (health_value <= 0) {
                is_dead = true;
                if (agent.hasPath) {
                    agent.Stop();
                }
                if (is_para_trooper && is_running) { // for para trooper dieing while floating
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().useGravity = true;
                    parashoot.SetActive(false);
                }
                anim.SetBool("canDie2", true);
                BoxCollider _enemycollider = gameObject.GetComponent<BoxCollider>();
                _enemycollider.enabled = false;
                is_soldier_dead = true;
                GameManager.soldier_killed++;
                if (air_strike_explosion != null) {
                    Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
                }
                Destroy(gameObject, 4F);
            }
        }



        /// <summary>
        /// Receives the spawn slot through SendMessage from enemy_spawner before Start uses it.
        /// </summary>
        public void my_spawn_id(int id) {
            my_pos_id = id;
        }

}//class
