/*
 * Packs 512 boolean flags into an int array, 32 per element, so flag n lives in bit n % 32 of
 * data[n / 32]. Numbers outside 0 to 511 are ignored, and reading one gives false.
 */
using UnityEngine;


[System.Serializable]
public class FlagManager {

	public int[] data;

	// bitで管理

	public int flagMax = 512;

	public int  bitMax = 32;


	/// <summary>
	/// 初期化
	/// </summary>
	public FlagManager(){
		// With the default sizes this makes 16 elements. Changing flagMax or bitMax later does not
		// resize the array.
		data = new int[flagMax/bitMax];
	}

	/// <summary>
	/// フラグをたたせる
	/// </summary>
	public void FlagSet(int n){
		if (n >= flagMax) {
			return;
		}
		if (n < 0) {
			return;
		}
		int idx = n / bitMax;
		data [idx] |= (1 << (n % bitMax));
	}

	/// <summary>
	/// フラグをクリアする
	/// </summary>
	public void FlagReset(int n){

		if (n >= flagMax) {
			return;
		}
		if (n < 0) {
			return;
		}
		int idx = n / bitMax;
		// Setting the bit and then XOR-ing it leaves it cleared, whatever its earlier state.
		data [idx] |= (1 << (n % bitMax));
		data [idx] ^= (1 << (n % bitMax));
	}

	/// <summary>
	/// フラグが立っているかを返す
	/// </summary>
	public bool FlagGet(int n){
		if (n >= flagMax) {
			return false;
		}
		if (n < 0) {
			return false;
		}
		int idx = n / bitMax;
		if ((data [idx] & (1 << n % bitMax)) != 0) {
			return true;
		}
		return false;
	}


	public void ClearAll(){
		for (int i = 0; i < data.Length; i++) {
			data [i] = 0;
		}
	}
}
