/* Constraints the code relies on that the tables EF makes from the model lack. DatabaseScript.OtherScripts
   lists this script twice, so each constraint is added once. */

/* InventoryLogic.createUpdateProduct answers "Barcode Already Used" on a duplicate key (2627). */
IF OBJECT_ID('UQ_Product_barcode') IS NULL
BEGIN
ALTER TABLE Product ALTER COLUMN barcode nvarchar(250) NULL;
ALTER TABLE Product ADD CONSTRAINT UQ_Product_barcode UNIQUE (barcode);
END
