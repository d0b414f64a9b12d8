public static class InventoryLevel {
	public static void Build() {}
}
