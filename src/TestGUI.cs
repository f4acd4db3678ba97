/*
 * Runs A through Loom.RunAsync. B queues two callbacks with Loom.QueueOnMainThread, each printing
 * its own copied index n, then tests stopDo at once, so D prints only if a callback has already
 * set it.
 */
using UnityEngine;

public class TestGUI : MonoBehaviour {
	public TestClass thisTest = new TestClass();
	// Use this for initialization
	void Start () {
		Loom.RunAsync(()=>{
			A();
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void A(){
		print("A");
		B();
	}

	void B(){
		bool stopDo = false;
		for(int i = 0; i < 2; i++){
			print("B" + i);
			int n = i;
			Loom.QueueOnMainThread(() =>{
				print("C" + n);
				stopDo = true;
			});

		}
		if(stopDo){
			print("D");
		}
	}



	public class TestClass{
		public bool isStop;

		public bool OnDo(){
			return true;
		}
	}
}
