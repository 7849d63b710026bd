public static class MathfExtensions {

	/// <summary>
	/// The same angle within (-180, 180], e.g. 350 gives -10.
	/// </summary>
	public static float GetMinimumAngle(float angle){
		angle = angle % 360f;
		if(angle > 180f){
			angle -= 360f;
		}else if(angle <= -180f){
			angle += 360f;
		}
		return angle;
	}
}
