/*
 * Asset data for one dish: price, effects on patience and bladder, eating time, prefab, icons, and
 * the ingredients, equipment and utilities it needs.
 */
using UnityEngine;
using TypeReferences;

[CreateAssetMenu]
public class DishItem : ScriptableObject
{
	/// <summary>
	/// The chosen type must derive from RecipeBase.
	/// </summary>
	[ClassExtends(typeof(RecipeBase))]
	public ClassTypeReference recipe;
	public int price;
	public float patienceBonus;
	public float eatingTime;
	public float netBladderDelta;
	
	public GameObject prefab;
	public Dish dish;

	public Texture2D icon;
	public IngredientType[] ingredients;
	public Item[] equipment;
	public UtillityType[] utillitys;

	public Texture2D[] ingredientsImages;

	public int guestAmountToUnlock;
}
