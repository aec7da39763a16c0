/* The constraints come with the tables EF makes from the model; nothing to add. */
